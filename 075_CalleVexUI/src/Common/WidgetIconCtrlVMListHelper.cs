using System;
using System.Collections.Generic;
using System.Linq;
using CalleVex.UI.Controls;
using CalleVex.UI.Dialogs;
using CalleVex.UI.Events;
using CalleVex.Common.Resources;
using System.Windows;

namespace CalleVex.UI.Common
{
    class WidgetIconCtrlVMListHelper
    {
        #region public methods
        /// <summary>
        /// Adds given widgicon vm to list.
        /// </summary>
        /// <param name="list"> Vm list </param>
        /// <param name="addIconVM"> Widget icon vm will be added. </param>
        public static void AddWidget(IList<WidgetIconCtrlVM> list, WidgetIconCtrlVM addIconVM)
        {
            if (addIconVM == null)
                return;

            // The first icon with a namespace stays and a duplicate is dropped. Entries must not
            // be null here.
            bool bAdd = true;
            foreach(WidgetIconCtrlVM vm in list)
            {
                // Widget icon is duplicated.
                if (vm.WidgetNamespace.Equals(addIconVM.WidgetNamespace))
                {
                    bAdd = false;
                    break;
                }
            }            

            if (bAdd)
            {
                list.Add(addIconVM);
            }
        }

        /// <summary>
        /// Insert given widget icon ctrl vm to list at given index.
        /// If given index is less than 0 or more than list's last index, will be auto added.
        /// </summary>
        /// <param name="list"> Vm list </param>
        /// <param name="insertIconVM"> WidgetIconCtrlVM will be inserted.</param>
        /// <param name="insertIndex"> Index will be inserted.</param>
        public static void InsertWidget(IList<WidgetIconCtrlVM> list, WidgetIconCtrlVM insertIconVM, int insertIndex)
        {
            if (insertIconVM == null)
                return;

            // Existing copies are removed first, and each one before the target shifts the index
            // down by one. For example, inserting B at 3 into [A,B,C] removes B, the index becomes
            // 2, and the result is [A,C,B]. An index outside 0..Count appends.
            int insertIndexTemp = insertIndex;
            for (int i = 0; i < list.Count; i++)
            {
                WidgetIconCtrlVM vm = list[i];
                if (vm != null && vm.WidgetNamespace == insertIconVM.WidgetNamespace)
                {
                    list.RemoveAt(i);

                    if (insertIndex > i) // Move forward.
                    {
                        insertIndexTemp--;
                    }
                }
            }

            if (insertIndexTemp < 0 || insertIndexTemp > list.Count)
                list.Add(insertIconVM);
            else
                list.Insert(insertIndexTemp, insertIconVM);
        }

        /// <summary>
        /// Remove widget icon ctrl vm which have same Widget Namespace, when items removed returns true.
        /// </summary>
        /// <param name="list"> Vm list </param>
        /// <param name="removeWidgetNamespace"> Widget ns </param>
        public static bool RemoveWidget(IList<WidgetIconCtrlVM> list, String removeWidgetNamespace)
        {
            // A running or minimized widget is removed only after the user agrees and its main
            // frame closes; otherwise nothing changes. Only the first match is removed.
            if (CheckRunningWidget(list, removeWidgetNamespace) == false)
                return false;

            for (int i = 0; i < list.Count; i++)
            {
                WidgetIconCtrlVM vm = list[i];
                if (vm != null && vm.WidgetNamespace == removeWidgetNamespace)
                {                    
                    list.RemoveAt(i);                    
                    return true;
                }
            }

            return false;
        }

        public static bool IsExistWidget(IList<WidgetIconCtrlVM> list, string widgetNamespace)
        {
            for (int i = 0; i < list.Count; i++)
            {
                WidgetIconCtrlVM vm = list[i];
                if (vm != null && vm.WidgetNamespace == widgetNamespace)
                {
                    return true;
                }
            }

            return false;
        }

        /// <summary>
        /// Returns true when no icon matches or the first match is neither running nor minimized.
        /// For a running one it asks the user, and Yes returns the frame's Close result. No, or a
        /// widget without a main frame, gives false.
        /// </summary>
        private static bool CheckRunningWidget(IList<WidgetIconCtrlVM> list, String removeWidgetNamespace)
        {
            foreach (WidgetIconCtrlVM vm in list)
            {
                if (vm != null && vm.WidgetNamespace == removeWidgetNamespace)
                {
                    if (vm.IsRunning || vm.IsMinimized)
                    {
                        MessageBoxResult result = WidgetEventAgent.MessageBoxPopup(null, Dialogs.TypedMessagePanel.MessageType.CONFIRM, string.Format(Res.WGD_text_stop_and_remove_icon_from_dock_confirm, vm.WidgetName.ToString()), string.Format(Res.WGD_icon_delete, vm.WidgetName.ToString()), MessageBoxOption.YESNO);

                        if (result == MessageBoxResult.Yes)
                        {
                            if (vm.Widget != null && vm.Widget.MainSubFrame != null)
                            {
                                return vm.Widget.MainSubFrame.Close();
                            }
                            else
                            {
                                return false;
                            }
                        }
                        else
                        {
                            return false;
                        }
                    }
                    else
                    {
                        return true;
                    }
                }
            }

            return true;          
        }
        #endregion
    }
}
