/*
 * Holds the header fields of a stored backup: a version string, a password, a super key, a GUI
 * template name and the compression type. Each constructor with arguments sets all five
 * properties, leaving skipped strings null and the compression type non unless one is passed; the
 * parameterless one leaves every property at its type's default.
 */
using System.Xml.Serialization;

namespace Kies.Common.DeviceServiceLib.DeviceDataService {
    public class HeaderData {
        public string version { get; set; }
        public string password { get; set; }
        public string superKey { get; set; }
        public string guiTemplete { get; set; }

        public ZipType zipType { get; set; }

        public HeaderData() {
        }

        public HeaderData(string ver, string pass) {
            version = ver;
            password = pass;
            superKey = null;
            guiTemplete = null;
            zipType = ZipType.non;
        }
        public HeaderData(string ver, string pass, string skey, string gui) {
            version = ver;
            password = pass;
            superKey = skey;
            guiTemplete = gui;
            zipType = ZipType.non;
        }
        public HeaderData(string ver, string pass, string skey, string gui, ZipType ziptype) {
            version = ver;
            password = pass;
            superKey = skey;
            guiTemplete = gui;
            zipType = ziptype;
        }
    }
}
