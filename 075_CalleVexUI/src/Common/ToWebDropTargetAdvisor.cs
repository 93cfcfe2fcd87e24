/*
 * Adapts the list drop-target logic to data in the "ListFormat" format, and stores the outcome of
 * each validity check in EnableDrop so callers can read whether the most recently checked data can
 * be dropped.
 */
using System;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Controls.Primitives;
using CalleVex.UI.Events;
using CalleVex.Services;
using CalleVex.UI.Controls;
using DWORD = System.UInt32;
using Microsoft.Win32;
using Microsoft.Win32.SafeHandles;
using System.Windows.Interop;
using CalleVex.Common;
using CalleVex.Common.Resources;
using System.Windows.Threading;
using System.Xml.Serialization;
using CalleVex.Common.Interfaces.FileService;
using CalleVex.UI.Common;

namespace CalleVex.UI.Common
{
    public class ToWebDropTargetAdvisor : ListDropTargetAdvisor
	{
        public ToWebDropTargetAdvisor()
		{
            SupportedFormat = "ListFormat";
		}

        /// <summary>
        /// Whether the data last dragged over the target can be dropped on it.
        /// </summary>
        public bool EnableDrop { get; private set; }

        public override bool IsValidDataObject(IDataObject obj)
        {
            // Caches the base class verdict before returning it, so EnableDrop reflects the last
            // object passed in, whether or not a drop follows.
            EnableDrop = base.IsValidDataObject(obj);
            return EnableDrop;
        }
        
        public override void OnDropCompleted(IDataObject obj, Point dropPoint)
        {
            if (FormatList != null)
            {
                // Stops at the first entry of FormatList that the dropped object carries; a null
                // FormatList skips the loop.
                foreach (string formatString in FormatList)
                {
                    if (obj.GetDataPresent(formatString))
                        return;
                }
            }
            obj.GetDataPresent(SupportedFormat);
        }
	}
}
