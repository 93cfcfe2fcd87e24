/*
 * Holds one application's description as plain get/set state with no validation: its ID, name,
 * size, two type strings, full path, icon bytes and three flags, on top of the version and
 * backup-type fields it inherits from BNRInformation. Only three fields start with non-default
 * values. The path starts empty rather than null, and IsEnable and IsExist start true, so a new
 * instance counts as present and enabled until a caller says otherwise. IsChecked starts false.
 */
using System;

namespace Kies.Plugin.DeviceHost.Popup
{
    public class APPInformation : BNRInformation
    {
        private string _applicationID;
        private string _applicationName;
        private uint _applicaionSize;
        private string _type;
        private string _appType;

        private string _fullPath = "";
        private bool _isChecked;
        private bool _isEnable = true;
        private bool _isExist = true;

        /// <summary>
        /// The property stores and returns the same array reference, so a change made to the array
        /// through either side is seen by both.
        /// </summary>
        private byte[] _iconImage;

        public string ApplicationID
        {
            get { return this._applicationID; }
            set { this._applicationID = value; }
        }

        public string ApplicationName
        {
            get { return this._applicationName; }
            set { this._applicationName = value; }
        }

        public uint ApplicaionSize
        {
            get { return this._applicaionSize; }
            set { this._applicaionSize = value; }
        }

        public string Type
        {
            get { return this._type; }
            set { this._type = value; }
        }

        public string AppType
        {
            get { return this._appType; }
            set { this._appType = value; }
        }

        public string FullPath
        {
            get { return this._fullPath; }
            set { this._fullPath = value; }
        }

        public bool IsChecked
        {
            get { return this._isChecked; }
            set { this._isChecked = value; }
        }

        public bool IsEnable
        {
            get { return this._isEnable; }
            set { this._isEnable = value; }
        }

        public bool IsExist
        {
            get { return this._isExist; }
            set { this._isExist = value; }
        }
        
        public byte[] IconImage
        {
            get { return this._iconImage; }
            set { this._iconImage = value; }
        }
    }
}
