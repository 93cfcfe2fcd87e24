/*
 * A WPF context menu whose items depend on a menu type. InitMenuItems gives the four public
 * MenuItem fields their localized headers and shortcut labels from Res. AddMenuItem then adds
 * items to the menu's Items: play and delete for List, and nothing for Title or Visual. The typed
 * constructor runs this setup at once, while the parameterless one leaves the menu empty until
 * AddMenuItem is called.
 */
using System.Windows.Controls;
using CalleVex.Common.Resources;

namespace CalleVex.Widget.Onlineshop
{
    public class CustomContextMenu : System.Windows.Controls.ContextMenu
    {
        public enum _enumMenuType
        {
            Title = 0,
            /// <summary>
            /// 비쥬얼 리스트 뷰
            /// </summary>
            Visual,
            /// <summary>
            /// 리스트 뷰
            /// </summary>
            List
        }

        /// <summary>
        /// Public so that callers can attach Click handlers to the same instances that AddMenuItem
        /// places in the menu.
        /// </summary>
        public MenuItem mi_songPlay = new MenuItem();
        public MenuItem mi_songUnSelect = new MenuItem();
        public MenuItem mi_songSelectAll = new MenuItem();
        public MenuItem mi_songDelete = new MenuItem();

        private _enumMenuType _contextMenuType;

        /// <summary>
        /// InputGestureText only displays the shortcut beside the header; it does not bind the key,
        /// so the key handling must live elsewhere.
        /// </summary>
        private void InitMenuItems() 
        {
            mi_songPlay.Header = Res.CMN_PlayBack;
            mi_songPlay.InputGestureText = Res.CMN_HotKey_Enter;

            mi_songUnSelect.Header = Res.VPW_Select_None;

            mi_songSelectAll.Header = Res.VPW_Select_All;
            mi_songSelectAll.InputGestureText = Res.CMN_HotKey_Ctrl_A;

            mi_songDelete.Header = Res.CMN_Delete;
            mi_songDelete.InputGestureText = Res.CMN_HotKey_Delete;
        }


        /// <summary>
        /// Headers are reassigned from Res on every call before any item is added, so they reflect
        /// the resources current at that moment.
        /// </summary>
        public void AddMenuItem(_enumMenuType type)
        {
            this._contextMenuType = type;
            
            InitMenuItems();
            switch (_contextMenuType)
            {
                case _enumMenuType.Title:                    
                    break;
                case _enumMenuType.Visual:
                    break;
                case _enumMenuType.List:
                    this.Items.Add(mi_songPlay);
                    this.Items.Add(mi_songDelete);
                    break;
                default:
                    break;
            }
        }


        public CustomContextMenu()
        {

        }

        public CustomContextMenu(_enumMenuType type)
            :this()
        {
            this._contextMenuType = type;
            AddMenuItem(type);
        }
    }
}
