/*
 * Keeps an observable list read as group items, each followed by the items belonging to them, and
 * offers helpers over that layout. Sort reorders the whole list in place by name, using GroupName
 * for groups and FirstName for everything else. GetItemsRange finds the index span a named group
 * occupies, and FindGroupByListItem walks back from an item to the group above it.
 */
using System;
using System.Collections.ObjectModel;

namespace CalleVex.Common.Data
{
    public class PhoneBookListItems : ObservableCollection<PhoneBookListItem>
    {
        /// <summary>
        /// Compares every index pair, including each index with itself and each pair in both
        /// orders, and swaps in place. This n-squared scheme ends in ascending order when _sortWay
        /// is true and descending order when it is false. Example for true on [b, a]: i=0 makes no
        /// swap with a, then i=1 swaps a with b, giving [a, b]. Groups and contacts are ordered
        /// together by the one key, and string.Compare is culture-sensitive and puts null first.
        /// Each swap sets two slots through the indexer, raising two Replace notifications.
        /// </summary>
        public void Sort(bool _sortWay)
        {
            PhoneBookListItems _thisList = this;
            for (int idxBase = 0; idxBase < _thisList.Count; idxBase++)
            {
                for (int idxListSide = 0; idxListSide < _thisList.Count; idxListSide++)
                {
                    PhoneBookListItem _temp;
                    string _strBase;
                    string _strListSide;

                    if (_thisList[idxBase].itemType != PhoneBookListItem.type.Group)                        
                        _strBase = _thisList[idxBase].phonebookItem.FirstName;
                    else
                        _strBase = _thisList[idxBase].groupItem.GroupName;

                    if (_thisList[idxListSide].itemType != PhoneBookListItem.type.Group)                        
                        _strListSide = _thisList[idxListSide].phonebookItem.FirstName;
                    else
                        _strListSide = _thisList[idxListSide].groupItem.GroupName;

                    if (_sortWay == true)
                    {
                        if (string.Compare(_strBase, _strListSide) <= 0)
                        {
                            _temp = _thisList[idxBase];
                            _thisList[idxBase] = _thisList[idxListSide];
                            _thisList[idxListSide] = _temp;
                        }
                    }
                    else
                    {
                        if (string.Compare(_strBase, _strListSide) > 0)
                        {
                            _temp = _thisList[idxBase];
                            _thisList[idxBase] = _thisList[idxListSide];
                            _thisList[idxListSide] = _temp;
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Returns true and sets startIndx to the first group named groupName. endIndx becomes the
        /// index just before the next item reporting IsGroup(), or the last index of the list. Both
        /// refs stay untouched when no group matches. Example: [G:A, c1, c2, G:B, c3] gives 0..2
        /// for A and 3..4 for B, and a group directly followed by another group gets start equal to
        /// end.
        /// </summary>
        public bool GetItemsRange(string groupName, ref int startIndx, ref int endIndx)
        {
            bool returnValue = false;

            for (int i = 0; i < this.Count; i++)
            {
                if (returnValue == true && this[i].IsGroup() == true)
                {
                    endIndx = i - 1;
                }

                if (returnValue == false && this[i].itemType == PhoneBookListItem.type.Group && this[i].groupItem.GroupName == groupName)
                {
                    returnValue = true;

                    startIndx = i;

                    // next item is group item, then this index is end index
                    if (i < this.Count - 1 && this[i + 1].itemType == PhoneBookListItem.type.Group)
                    {
                        endIndx = i;
                        break;
                    }
                }

                // end Index of group
                if (returnValue == true && this[i].itemType == PhoneBookListItem.type.Group && this[i].groupItem.GroupName != groupName)
                {
                    break;
                }

                // end Index of group
                if (returnValue == true && i == this.Count - 1)
                {
                    endIndx = i;
                    break;
                }
            }
            return returnValue;
        }

        /// <summary>
        /// Returns item itself if it is a group, and otherwise the nearest group above it. It
        /// returns null when no group precedes item or when item is not in the list, because
        /// IndexOf then yields -1 and the loop never runs.
        /// </summary>
        public PhoneBookListItem FindGroupByListItem(PhoneBookListItem item)
        {
            PhoneBookListItem returnValue = null;

            //item을 포함하는 그룹을 찾는다.
            if (item.itemType == PhoneBookListItem.type.Group)
                returnValue = item;
            else
            {
                int indx = this.IndexOf(item);

                for (int i = indx - 1; i >= 0; i--)
                {
                    if (this[i].itemType == PhoneBookListItem.type.Group)
                    {
                        returnValue = this[i];
                        break;
                    }
                }
            }

            return returnValue;
        }
    }
}
