/*
 * Serializable plain data describing one connected device by name, display name, connection ID and
 * model name. It does not derive from ViewModelBase and raises no change notification, so changes
 * made after binding are not announced.
 */
using System;

namespace Kies.MainFrame
{
    [Serializable()]
    public class DeviceInfo
    {
        private string _Name;
        private string _Displayname;
        private string _ConnectionID;
        private string _ModelName;
        public string Name
        {
            get{
                return _Name;
            }
            set{
                _Name = value;
            }
        }
        public string Displayname
        {
            get{
                return _Displayname;
            }
            set{
                _Displayname = value;
            }
        }
        public string ConnectionID
        {
            get{
                return _ConnectionID;
            }
            set{
                _ConnectionID = value;
            }
        }
        public string ModelName
        {
            get{
                return _ModelName;
            }
            set{
                _ModelName = value;
            }
        }
        public DeviceInfo()
        {

        }
        /// <summary>
        /// The parameters share the property names, so this. selects the property; the
        /// parameterless constructor instead leaves all four values null.
        /// </summary>
        public DeviceInfo(string Name, string Displayname, string ConnectionID, string ModelName)
        {
            this.Name = Name;
            this.Displayname = Displayname;
            this.ConnectionID = ConnectionID;
            this.ModelName = ModelName;

        }
    }
}
