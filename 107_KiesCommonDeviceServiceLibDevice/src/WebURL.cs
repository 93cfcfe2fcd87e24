/*
 * Pairs a web address with a category type and builds it either from values given directly or from
 * a vCard item. The vCard path takes the item's converted value as the address and picks the type
 * from its parameter text.
 */
#region Using Directives
using System;
using Kies.Common.DeviceServiceLib.DeviceDataService.Data;
#endregion

namespace Kies.Common.DeviceServiceLib.DeviceDataService
{
    public class WebURL
    {
        #region Fields
        private CommonTypeElement.TYPE _type;
        private string _url = string.Empty;
        #endregion

        #region Constructors
        public WebURL(CommonTypeElement.TYPE type, string url)
        {
            _url = url;
            _type = type;
        }
        #endregion

        #region Properties
        public CommonTypeElement.TYPE Type
        {
            get { return _type; }
            set { _type = value; }
        }

        public string Url
        {
            get { return _url; }
            set { _url = value; }
        }
        #endregion

        #region Public Methods
        #endregion

        #region Internal Methods
        /// <summary>
        /// Wraps the arguments as given, with no checking, so a null or malformed url is stored
        /// unchanged.
        /// </summary>
        internal static WebURL Parse(CommonTypeElement.TYPE type, string url)
        {
            return new WebURL(type, url);
        }

        internal static WebURL Parse(VCardItem item)
        {
            CommonTypeElement.TYPE type =CommonTypeElement.TYPE.None;
            string sValue = item.ConvertedValue;
            // Matches HOME anywhere in the upper-cased parameters, so "TYPE=home" gives Private;
            // anything else, including an empty parameter string, gives Office, and this path
            // never returns None.
            if (item.ParametersString.ToUpper().IndexOf("HOME") > -1)
            {
                type = CommonTypeElement.TYPE.Private;
            }
            else
            {
                type = CommonTypeElement.TYPE.Office;
            }
            return new WebURL(type, sValue);
        }
        #endregion

        #region Private Methods
        #endregion

        #region Event Handlers
        #endregion
    }
}
