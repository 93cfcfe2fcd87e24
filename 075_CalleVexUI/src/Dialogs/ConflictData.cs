/*
 * Holds two strings given to the constructor, stored as passed, null included, in two public
 * settable properties.
 */
using System;
using System.Windows;
using System.Windows.Controls;
using CalleVex.Common.Util;
using CalleVex.Common.Resources;

namespace CalleVex.UI.Dialogs
{
    public class ConflictData
    {
        public ConflictData(string mobile, string outlook)
        {
            this.Mobile = mobile;
            this.Outlook = outlook;
        }

        public String Mobile { get; set; }
        public String Outlook { get; set; }
    }
}
