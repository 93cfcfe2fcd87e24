/*
 * Holds the disc-ripping plug-in's per-user settings in one shared instance, each property reading
 * and writing the settings store through the base indexer under its own name. A value not saved
 * yet comes from the property's default attribute. Callers change properties on Default and call
 * Save to keep them: the option dialog writes the file-name parts, delimiter and save folder, and
 * the auto-ripping question writes AutoRipping and DoNotAskLater.
 */
using System.Collections;
using System.Configuration;

namespace Kies.Plugin.Properties
{
    /// <summary>
    /// The disc-ripping plug-in's user settings: output format and quality, the parts of the
    /// file name ("index:checked", in the order of their index) and their delimiter, the save
    /// folder, and the list columns.
    /// </summary>
    internal sealed class Settings : ApplicationSettingsBase
    {
        /// <summary>
        /// Synchronized puts a lock around value access on this one shared instance, so callers on
        /// different threads can use Default.
        /// </summary>
        private static Settings defaultInstance = (Settings)Synchronized(new Settings());

        public static Settings Default
        {
            get { return defaultInstance; }
        }

        /// <summary>
        /// Each indexer key must equal its property's name, because the base class registers every
        /// setting under the property name; a key that matches no setting fails at run time.
        /// </summary>
        [UserScopedSetting]
        [DefaultSettingValue("MP3")]
        public string MusicType
        {
            get { return (string)this["MusicType"]; }
            set { this["MusicType"] = value; }
        }

        [UserScopedSetting]
        [DefaultSettingValue("NORMAL")]
        public string MusicQuality
        {
            get { return (string)this["MusicQuality"]; }
            set { this["MusicQuality"] = value; }
        }

        /// <summary>
        /// Text put between the checked file-name parts; the option dialog stores an empty string
        /// rather than null.
        /// </summary>
        [UserScopedSetting]
        [DefaultSettingValue(" - ")]
        public string Delimiter
        {
            get { return (string)this["Delimiter"]; }
            set { this["Delimiter"] = value; }
        }

        /// <summary>
        /// The option dialog sets this true exactly when it saves a non-empty SaveFolderPath, so
        /// the two stay in step; an empty SaveFolderPath means the host's music folder.
        /// </summary>
        [UserScopedSetting]
        [DefaultSettingValue("False")]
        public bool IsUseFolderSelect
        {
            get { return (bool)this["IsUseFolderSelect"]; }
            set { this["IsUseFolderSelect"] = value; }
        }

        [UserScopedSetting]
        [DefaultSettingValue("")]
        public string SaveFolderPath
        {
            get { return (string)this["SaveFolderPath"]; }
            set { this["SaveFolderPath"] = value; }
        }

        /// <summary>
        /// The seven part settings are "index:checked" pairs with indexes 0 to 6. By default only
        /// AlbumArtist (0), TrackNo (3) and Title (4) are checked, so they come in that order.
        /// Confirm renumbers all seven from the dialog list's order, which keeps the indexes
        /// unique.
        /// </summary>
        [UserScopedSetting]
        [DefaultSettingValue("0:1")]
        public string AlbumArtist
        {
            get { return (string)this["AlbumArtist"]; }
            set { this["AlbumArtist"] = value; }
        }

        [UserScopedSetting]
        [DefaultSettingValue("1:0")]
        public string TrackArtist
        {
            get { return (string)this["TrackArtist"]; }
            set { this["TrackArtist"] = value; }
        }

        [UserScopedSetting]
        [DefaultSettingValue("2:0")]
        public string AlbumTitle
        {
            get { return (string)this["AlbumTitle"]; }
            set { this["AlbumTitle"] = value; }
        }

        [UserScopedSetting]
        [DefaultSettingValue("3:1")]
        public string TrackNo
        {
            get { return (string)this["TrackNo"]; }
            set { this["TrackNo"] = value; }
        }

        [UserScopedSetting]
        [DefaultSettingValue("4:1")]
        public string Title
        {
            get { return (string)this["Title"]; }
            set { this["Title"] = value; }
        }

        [UserScopedSetting]
        [DefaultSettingValue("5:0")]
        public string Genre
        {
            get { return (string)this["Genre"]; }
            set { this["Genre"] = value; }
        }

        [UserScopedSetting]
        [DefaultSettingValue("6:0")]
        public string Bitrate
        {
            get { return (string)this["Bitrate"]; }
            set { this["Bitrate"] = value; }
        }

        /// <summary>
        /// The auto-ripping question writes this together with DoNotAskLater: AutoRipping keeps the
        /// last answer, and DoNotAskLater records whether to ask again.
        /// </summary>
        [UserScopedSetting]
        [DefaultSettingValue("False")]
        public bool AutoRipping
        {
            get { return (bool)this["AutoRipping"]; }
            set { this["AutoRipping"] = value; }
        }

        [UserScopedSetting]
        [DefaultSettingValue("False")]
        public bool DoNotAskLater
        {
            get { return (bool)this["DoNotAskLater"]; }
            set { this["DoNotAskLater"] = value; }
        }

        [UserScopedSetting]
        [DefaultSettingValue("True")]
        public bool UpgradeRequired
        {
            get { return (bool)this["UpgradeRequired"]; }
            set { this["UpgradeRequired"] = value; }
        }

        [UserScopedSetting]
        [DefaultSettingValue("False")]
        public bool RipColumnNew
        {
            get { return (bool)this["RipColumnNew"]; }
            set { this["RipColumnNew"] = value; }
        }

        /// <summary>
        /// These two lists carry no default attribute, so they read null until a value is saved;
        /// they are stored as XML.
        /// </summary>
        [UserScopedSetting]
        [SettingsSerializeAs(SettingsSerializeAs.Xml)]
        public ArrayList RipColumnHeader
        {
            get { return (ArrayList)this["RipColumnHeader"]; }
            set { this["RipColumnHeader"] = value; }
        }

        [UserScopedSetting]
        [SettingsSerializeAs(SettingsSerializeAs.Xml)]
        public ArrayList RipColumnHeaderSize
        {
            get { return (ArrayList)this["RipColumnHeaderSize"]; }
            set { this["RipColumnHeaderSize"] = value; }
        }
    }
}
