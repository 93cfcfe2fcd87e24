/*
 * Persists the music manager's per-user display choices through the .NET application settings
 * system and exposes one shared instance through Default. Each property reads and writes the base
 * class's indexer under a key equal to its own name, then casts the stored object back to the
 * property type. Scalar settings take their starting values from DefaultSettingValue, which the
 * settings system converts to the property type. The three ArrayList settings are stored as XML
 * and declare no default.
 */
using System.Collections;
using System.Configuration;

namespace Kies.Plugin.MusicManager.Properties
{
    /// <summary>
    /// The music manager's user settings: list columns and their widths, the sort kept between
    /// runs, the list kind, thumbnail kinds and sizes, the folders last opened, and whether the
    /// automatic playlists were made.
    /// </summary>
    internal sealed class Settings : ApplicationSettingsBase
    {
        /// <summary>
        /// Synchronized wraps the instance so that the base class serializes access to its values
        /// from different threads. It is built once, on first use of the type, and every caller of
        /// Default shares it.
        /// </summary>
        private static Settings defaultInstance = (Settings)Synchronized(new Settings());

        public static Settings Default
        {
            get { return defaultInstance; }
        }

        [UserScopedSetting]
        [SettingsSerializeAs(SettingsSerializeAs.Xml)]
        public ArrayList MusicColumnHeader
        {
            // The key must match the property name exactly, because the settings system finds the
            // setting by that name. Renaming only one of the two breaks the lookup and leaves
            // values saved under the old name unread.
            get { return (ArrayList)this["MusicColumnHeader"]; }
            set { this["MusicColumnHeader"] = value; }
        }

        [UserScopedSetting]
        [SettingsSerializeAs(SettingsSerializeAs.Xml)]
        public ArrayList MusicColumnHeaderSize
        {
            get { return (ArrayList)this["MusicColumnHeaderSize"]; }
            set { this["MusicColumnHeaderSize"] = value; }
        }

        [UserScopedSetting]
        [SettingsSerializeAs(SettingsSerializeAs.Xml)]
        public ArrayList MusicSortedItemListTemp
        {
            get { return (ArrayList)this["MusicSortedItemListTemp"]; }
            set { this["MusicSortedItemListTemp"] = value; }
        }

        [UserScopedSetting]
        [DefaultSettingValue("0")]
        public int MusicListViewType
        {
            // The unboxing cast works only because the stored value is an int; the default "0" is
            // converted to an int before it is read.
            get { return (int)this["MusicListViewType"]; }
            set { this["MusicListViewType"] = value; }
        }

        [UserScopedSetting]
        [DefaultSettingValue("0")]
        public int MusicThumbnailType
        {
            get { return (int)this["MusicThumbnailType"]; }
            set { this["MusicThumbnailType"] = value; }
        }

        [UserScopedSetting]
        [DefaultSettingValue("True")]
        public bool MusicThumbnailSortKind
        {
            get { return (bool)this["MusicThumbnailSortKind"]; }
            set { this["MusicThumbnailSortKind"] = value; }
        }

        /// <summary>
        /// All four thumbnail sizes start at the same 178.5 but are stored under separate keys, so
        /// changing one view's size leaves the others unchanged.
        /// </summary>
        [UserScopedSetting]
        [DefaultSettingValue("178.5")]
        public double MusicThumbnailSize
        {
            get { return (double)this["MusicThumbnailSize"]; }
            set { this["MusicThumbnailSize"] = value; }
        }

        [UserScopedSetting]
        [DefaultSettingValue("178.5")]
        public double MusicAlbumThumbnailSize
        {
            get { return (double)this["MusicAlbumThumbnailSize"]; }
            set { this["MusicAlbumThumbnailSize"] = value; }
        }

        [UserScopedSetting]
        [DefaultSettingValue("178.5")]
        public double MusicAristThumbnailSize
        {
            get { return (double)this["MusicAristThumbnailSize"]; }
            set { this["MusicAristThumbnailSize"] = value; }
        }

        [UserScopedSetting]
        [DefaultSettingValue("178.5")]
        public double MusicGanreThumbnailSize
        {
            get { return (double)this["MusicGanreThumbnailSize"]; }
            set { this["MusicGanreThumbnailSize"] = value; }
        }

        [UserScopedSetting]
        [DefaultSettingValue("False")]
        public bool MusicCreateAutoPlaylist
        {
            get { return (bool)this["MusicCreateAutoPlaylist"]; }
            set { this["MusicCreateAutoPlaylist"] = value; }
        }

        [UserScopedSetting]
        [DefaultSettingValue("")]
        public string MusicLastFileOpenDirectory
        {
            get { return (string)this["MusicLastFileOpenDirectory"]; }
            set { this["MusicLastFileOpenDirectory"] = value; }
        }

        [UserScopedSetting]
        [DefaultSettingValue("")]
        public string LastPhotoOpenDirectory
        {
            get { return (string)this["LastPhotoOpenDirectory"]; }
            set { this["LastPhotoOpenDirectory"] = value; }
        }

        [UserScopedSetting]
        [DefaultSettingValue("True")]
        public bool UpgradeRequired
        {
            // This is true in a fresh settings store and stays true until some caller assigns
            // false.
            get { return (bool)this["UpgradeRequired"]; }
            set { this["UpgradeRequired"] = value; }
        }
    }
}
