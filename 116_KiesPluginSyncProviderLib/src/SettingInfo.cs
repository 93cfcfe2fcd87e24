/*
 * Three flags in the shape of contact fields: Name, Tel, Email and Messenger.
 */
namespace Kies.Plugin.SyncProviderLib
{
    public class SettingInfo
    {
        public bool Name { get; set; }
        public bool Tel { get; set; }
        public bool Email { get; set; }
        public bool Messenger { get; set; }

        public SettingInfo() { }
    }    

}
