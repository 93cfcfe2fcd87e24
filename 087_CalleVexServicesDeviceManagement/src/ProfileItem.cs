/*
 * Adapts a COM profile item to the common IProfileItem interface, exposing its name, attributes
 * and tree navigation. FirstChild and NextSibling each wrap the COM node they reach in a new
 * ProfileItem that carries the same parent DeviceProfile, so callers walk the tree one node at a
 * time and get null at the end. ProfileItemCore must be set before any member is used. Parent must
 * be set before GetAttribute meets a linked value.
 */
using System;


using DeviceManagerLib;
using DCP = CalleVex.Common.Interfaces.DeviceManagement;

namespace CalleVex.Services.DeviceManagementImpl
{
    class ProfileItem : DCP.IProfileItem
    {
         IProfileItem _ProfileItem;
         DeviceProfile _parent;        

        public IProfileItem ProfileItemCore
        {
            set
            {
                _ProfileItem = value;
            }
        }

        public DeviceProfile Parent
        {
            set 
            {  
                _parent = value;
            }
        }   

        /// <summary>
        /// Counts children by walking from the first child through NextItem until null; the walk is
        /// repeated on every read.
        /// </summary>
        public int ChildItemCount
        {
            get
            {    
                int count = 0;
                IProfileItem child2;

                _ProfileItem.GetFirstChildItem(out child2);
                while (child2 != null)
                {
                    child2.NextItem(out child2);
                    count++;
                }           
                
                return count;
            }
        }

        public string name
        {
            get
            {
                return _ProfileItem.Name;
            }
        }

        public DCP.IProfileItem FirstChild
        {
            get
            {
                ProfileItem firstChildItem = null;
                IProfileItem child2 =null;

                _ProfileItem.GetFirstChildItem(out child2);     
                if (child2 != null)
                {
                    // Each read builds a new wrapper, so two reads give distinct objects over the
                    // same node.
                    firstChildItem = new ProfileItem();
                    firstChildItem._ProfileItem = child2;
                    firstChildItem._parent = _parent;
                }

                return firstChildItem;
            }
        }

        public DCP.IProfileItem NextSibling
        {
            get
            {
                ProfileItem nextSiblingItem = null;
                IProfileItem child2 = null;
                
                _ProfileItem.NextItem(out child2);

                if (child2 != null)
                {
                    nextSiblingItem = new ProfileItem();
                    nextSiblingItem._ProfileItem = child2;
                    nextSiblingItem._parent = _parent;
                }

                return nextSiblingItem;
            }
        }

        public string GetAttribute(string attr)
        {
            // since COM treats default value as "", we need to return null in order to CS side works as we expect.
            string val = null;

            _ProfileItem.GetAttribute(attr, out val);

            if (val == null)
            {
                return null;
            }
            else
            {
                // A value starting with '@' is a link: "@title" is resolved by passing "title" to
                // the parent's GetLinkedValue, and that result is returned instead.
                if (val.IndexOf('@') == 0)
                {
                    string strSubVal = val.Substring(1);

                    if (strSubVal != null)
                        val = _parent.GetLinkedValue(strSubVal);
                }
                return val;
            }
        }
    }
}
