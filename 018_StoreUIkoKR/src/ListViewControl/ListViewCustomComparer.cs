/*
 * Abstract comparer for list sorting that lets non-generic sort code compare XmlElement rows. The
 * object overload forwards to a typed Compare that subclasses implement, and SortBy and
 * SortDirection tell the subclass which child node and which order to use.
 */
using System.Xml;
using System.Collections;
using System.ComponentModel;

namespace StoreUI_ko_KR.ListViewControl
{
    /// <summary>
    /// 리스트뷰를 Sorting하기 위한 IComparer의 추상 클래스
    /// </summary>
    public abstract class ListViewCustomComparer<T> : IListViewCustomComparer, IComparer where T : class
    {
        private string sortBy = string.Empty;
        /// <summary>
        /// SortBy 프로퍼티
        /// List에서 Sortby에 쓰여질 Column명이다
        /// </summary>
        public string SortBy
        {
            get { return sortBy; }
            set { sortBy = value; }
        }

        private ListSortDirection direction = ListSortDirection.Ascending;
        /// <summary>
        /// SortDirection 프로퍼티
        /// List의 정렬 방향이다
        /// </summary>
        public ListSortDirection SortDirection
        {
            get { return direction; }
            set { direction = value; }
        }

        public int Compare(object x, object y)
        {
            // Anything other than two XmlElements compares as equal, so such items get no defined
            // order among themselves.
            if (x is XmlElement && y is XmlElement)
            {
                XmlElement relems = x as XmlElement;
                XmlElement lelems = y as XmlElement;

                if (relems == null || lelems == null)
                {
                    return 0;
                }

                return Compare(relems, lelems);
            }
            else
            {
                return 0;
            }
        }

        public abstract int Compare(XmlElement x, XmlElement y);
    }
}
