/*
 * Holds one review as a value string and a content string. The setters assign only when the new
 * value differs, and they raise no change notification.
 */
using System.IO.Compression;
using System.Windows;
using System.Windows.Controls;
using System.Web;
using System.Windows.Interop;
using System.Windows.Threading;
using System.Security.Cryptography;
using CalleVex.UI.Controls;
using CalleVex.UI.Events;
using CalleVex.Common;
using CalleVex.Media;
using Microsoft.Win32;
using StorePluginLib;
using CalleVex.UI.Dialogs;
using CalleVex.Common.Util;

namespace CalleVex.Widget.Onlineshop
{
    public class ReviewParamData
    {
        private string _reviewContent;

        private string _reviewValue;

        /// <summary>
        /// The arguments come value first, then content, which is the reverse of the field
        /// declaration order.
        /// </summary>
        public ReviewParamData(string reviewValue, string reviewContent)
        {
            this._reviewValue = reviewValue;
            this._reviewContent = reviewContent;
        }

        public string ReviewContent
        {
            get { return this._reviewContent; }

            set
            {
                // The equality check turns an equal assignment into a no-op; null is compared with
                // ordinary string equality.
                if (ReviewContent != value)
                {
                    this._reviewContent = value;
                }
            }
        }

        public string ReviewValue
        {
            get { return this._reviewValue; }

            set
            {
                if (ReviewValue != value)
                {
                    this._reviewValue = value;
                }
            }
        }
    }
}
