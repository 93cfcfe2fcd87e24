/*
 * Holds a vCard web address with a home or office type. Parse builds one either from given values
 * or from a VCardItem's value and parameters.
 */
using System;

namespace CalleVex.Common.Util.VCardUtil
{
    public class WebURL
    {
        #region Constructor
        public WebURL(Data.NormalData.TYPE type, string url)
        {
            this._url = url;
            this._type = type;
        }       
        #endregion

        #region Properties 
        private Data.NormalData.TYPE _type;
        public Data.NormalData.TYPE Type
        {
            get { return _type; }
            set { _type = value; }
        }

        private string _url = string.Empty;
        public string Url
        {
            get { return _url; }
            set { _url = value; }
        }


        #endregion

        /// <summary>
        /// Wraps the type and url unchanged.
        /// </summary>
        internal static WebURL Parse(Data.NormalData.TYPE type, string url)
        {
            WebURL web = new WebURL(type, url);            
            return web;
        }

        internal static WebURL Parse(VCardItem item)
        {
            Data.NormalData.TYPE type = Data.NormalData.TYPE.None;
            string val = item.Value;


            // A case-insensitive "HOME" anywhere in the parameters gives Private. Anything else,
            // including empty parameters or "TYPE=WORK", gives Office.
            if (item.ParametersString.ToUpper().IndexOf("HOME") > -1 )
            {
                type = Data.NormalData.TYPE.Private;
            }
            else
            {
                type = Data.NormalData.TYPE.Office;
            }

            WebURL web = new WebURL(type,val);

            return web;
        }
    }
}
