/*
 * Adds a backup-type string and a version string, both plain get/set properties that start null,
 * to the fields of BatchInformation, and is the base of APPInformation.
 */
using System;
using Kies.Interface.Framework;

namespace Kies.Plugin.DeviceHost.Popup
{
    public class BNRInformation : BatchInformation
    {
        private string _bnrType;

        private string _version;

        public string BnRType
        {
            get { return this._bnrType; }
            set { this._bnrType = value; }
        }

        public string Version
        {
            get { return this._version; }
            set { this._version = value; }
        }

        public BNRInformation()
        {
        }
    }
}
