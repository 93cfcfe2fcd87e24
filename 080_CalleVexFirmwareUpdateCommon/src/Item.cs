/*
 * Holds one named value as four strings and turns it into a single XML element, whose name is Name
 * and whose Type and Data children appear only when those values are set. Callers fill it through
 * the constructor or SetData, and read it back through the properties or as markup from
 * GetXMLString.
 */
using System;


namespace CalleVex.FirmwareUpdate.Common
{
    #region Item class 
    public class Item
    {
        private string _Name;
        private string _Type;
        private string _TypeFormat;
        private string _Data;

        public string Name
        {
            get
            {
                return this._Name;
            }

            set
            {
                this._Name = value;
            }
        }
        public string Type
        {
            get
            {
                return this._Type;
            }

            set
            {
                this._Type = value;
            }
        }
        public string TypeFormat
        {
            get
            {
                return this._TypeFormat;
            }

            set
            {
                this._TypeFormat = value;
            }
        }
        public string Data
        {
            get
            {
                return this._Data;
            }

            set
            {
                this._Data = value;
            }
        }

        /// <summary>
        /// All four fields start null, so GetXMLString on an unfilled item gives the empty-named
        /// pair "&lt;&gt;&lt;/&gt;".
        /// </summary>
        public Item()
        {
            this._Name = null;
            this._Type = null;
            this._TypeFormat = null;
            this._Data = null;
        }

        public Item(string name, string type, string size, string data)
        {
            SetData(name, type, size, data);
        }

        /// <summary>
        /// Overwrites all four fields at once, and the size argument is stored as TypeFormat.
        /// </summary>
        public void SetData(string name, string type, string size, string data)
        {
            this._Name = name;
            this._Type = type;
            this._TypeFormat = size;
            this._Data = data;
        }


        /// <summary>
        /// Builds the element by plain concatenation with no escaping. For example, Name
        /// DEVICE_PLATFORM with Data SERVICE and no type gives
        /// &lt;DEVICE_PLATFORM&gt;&lt;Data&gt;SERVICE&lt;/Data&gt;&lt;/DEVICE_PLATFORM&gt;.
        /// </summary>
        public string GetXMLString()
        {
            string str = "<" + this._Name + ">";
            if (this._Type != "" && this._Type != null)
            {
                str += "<Type>";
                str += this._Type;
                str += "</Type>";
            }
            // TypeFormat goes into a second Type element after the first one, which matches
            // SetItem in ServiceCenterLogIn treating a second Type child as the format.
            if (this._TypeFormat != "" && this._TypeFormat != null)
            {
                str += "<Type>";
                str += this._TypeFormat;
                str += "</Type>";
            }
            if (this._Data != "" && this._Data != null)
            {
                str += "<Data>";
                str += this._Data;
                str += "</Data>";
            }

            str += "</" + this._Name + ">"; ;
            return str;
        }

    }
    #endregion
}
