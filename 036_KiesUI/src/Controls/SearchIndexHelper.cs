/*
 * Finds positions in listPool of items from a second list: the nearest selected item to a current
 * index, or the lowest or highest position among target items. Positions come from
 * listPool.IndexOf, and -1 stands for no result.
 */
using System;
using System.Collections;
using System.Collections.Generic;

namespace Kies.UI.Controls
{
    public class SearchIndexHelper
    {
        /// <summary>
        /// Example: curItemIndex 5 with selected items at 2, 7 and 4 gives distances 3, 2 and 1, so
        /// the loop breaks and returns 4. On equal distances the earlier item is kept. With one
        /// selected item its index is returned, even if that is curItemIndex.
        /// </summary>
        public int GetNearestIndex(int curItemIndex, IList selectedItems,IList listPool)
        {
            if (selectedItems != null)
            {
                if (selectedItems.Count > 1)
                {
                    int near = -1; 
                    int selectedItemIndex = -1;
                    foreach (var item in selectedItems)
                    {
                        // An item missing from listPool gives -1, which counts as a distance of
                        // curItemIndex plus 1.
                        var itIndex = listPool.IndexOf(item);
                        if (itIndex == curItemIndex) continue;//내가 선택한 아이템은 건너뜀

                        if (near == -1)
                        {
                            near = Math.Abs(curItemIndex - itIndex);
                            selectedItemIndex = itIndex;
                        }
                        else
                        {
                            int targetNear = Math.Abs(curItemIndex - itIndex);
                            if (near > targetNear)
                            {
                                near = targetNear;
                                selectedItemIndex = itIndex;
                            }
                        }
                        //기본 값 1보다 더 가까운 놈은 없음
                        if (near == 1) break;
                    }
                    return selectedItemIndex;
                }
                if (selectedItems.Count == 1) return listPool.IndexOf((selectedItems[0]));
            }

            return -1;
        }
        /// <summary>
        /// 전체 리스트에서 가장 낮은 위치에 존재하는 아이템의 인덱스를 반환한다
        /// </summary>
        public int GetLowestIndexFromTargetList(IList targetList, IList listPool)
        {
            // -1 marks "no value yet", so an empty targetList returns -1. An item missing from
            // listPool also yields -1, and the next item then replaces it.
            var lowIndex = -1;
            foreach (var item in targetList)
            {
                int intdex = listPool.IndexOf(item);
                if (lowIndex == -1)
                {
                    lowIndex = intdex;
                }
                else
                {
                    if (lowIndex > intdex)
                    {
                        lowIndex = intdex;
                    }
                }
            }
            return lowIndex;
        }
        /// <summary>
        /// 전체 리스트에서 가장 높은 위치에 존재하는 아이템의 인덱스를 반환한다
        /// </summary>
        public int GetHighestIndexFromTargetList(IList targetList, IList listPool)
        {
            // Uses the same -1 sentinel as the lowest search. An empty list returns -1, and a
            // missing item is replaced by the next one.
            var highIndex = -1;
            foreach (var item in targetList)
            {
                int intdex = listPool.IndexOf(item);
                if (highIndex == -1)
                {
                    highIndex = intdex;
                }
                else
                {
                    if (highIndex < intdex)
                    {
                        highIndex = intdex;
                    }
                }
            }
            return highIndex;
        }
    }
}
