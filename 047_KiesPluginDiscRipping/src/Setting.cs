/*
 * Exposes the ripping preferences held in the application's settings. Each property reads the
 * stored strings on every access and converts them through DiscRippingUtil, so those values never
 * go stale. The one cached piece is the list of file-name parts, built from seven stored entries
 * with their localized labels and sorted by Index; Refresh rebuilds it in place after the settings
 * change. The destination folder comes from the settings when folder selection is on, and
 * otherwise from the plugin host's default audio folder.
 */
using System;
using System.Collections.Generic;
using Kies.Interface.Framework;

namespace Kies.Plugin.DiscRipping
{
    public class Setting
    {
        /// <summary>
        /// Used only to reach the host's default audio folder in DestinationPath.
        /// </summary>
        private IPlugin DiscRippingPlugin = null;

        #region Properties

        public MusicType MusicType
        {
            get { return DiscRippingUtil.GetMusicType(Kies.Plugin.Properties.Settings.Default.MusicType); }
        }

        public MusicQuality MusicQuality
        {
            get { return DiscRippingUtil.GetMusicQuality(Kies.Plugin.Properties.Settings.Default.MusicQuality); }
        }

        /// <summary>
        /// Builds a new RippingTypeItem from the stored type and quality on every read, so changes
        /// made to a returned object are not kept.
        /// </summary>
        public RippingTypeItem RippintType
        {
            get { return GetRippingType(Kies.Plugin.Properties.Settings.Default.MusicType, Kies.Plugin.Properties.Settings.Default.MusicQuality); }
        }

        /// <summary>
        /// Derived from both quality and type, whereas Bitrate below uses quality alone.
        /// </summary>
        public string BitrateText
        {
            get { return DiscRippingUtil.GetBitrateText(MusicQuality,MusicType); }
        }

        public string Delimiter
        {
            get { return Kies.Plugin.Properties.Settings.Default.Delimiter; }
        }

        /// <summary>
        /// When folder selection is off this goes through the plugin's host, so the constructor
        /// argument must then not be null.
        /// </summary>
        public string DestinationPath
        {
            get { return Kies.Plugin.Properties.Settings.Default.IsUseFolderSelect ? Kies.Plugin.Properties.Settings.Default.SaveFolderPath : DiscRippingPlugin.PluginHost.EnvironVar.DefaultAudioFolder; }
        }

        public int Bitrate
        {
            get { return DiscRippingUtil.GetBitrate(MusicQuality); }
        }

        #endregion

        private List<FileNameTypeItem> fileNameTypeList = new List<FileNameTypeItem>();
        /// <summary>
        /// Returns the same list instance across Refresh calls, so a held reference sees the
        /// rebuilt contents.
        /// </summary>
        public List<FileNameTypeItem> FileNameTypeList
        {
            get { return fileNameTypeList; }
        }

        public Setting(IPlugin discRippingPlugin)
        {
            DiscRippingPlugin = discRippingPlugin;
            Initialize();
        }

        /// <summary>
        /// Parses each of the seven stored entries with its localized menu label, then orders them
        /// by ascending Index. List.Sort is not stable, so entries with equal Index may come out in
        /// any order.
        /// </summary>
        private void Initialize()
        {
            fileNameTypeList.Add(FileNameTypeItem.Parse(FileNameType.AlbumArtist, Kies.Locale.Resources.Res.MNU_Artist, Kies.Plugin.Properties.Settings.Default.AlbumArtist));
            fileNameTypeList.Add(FileNameTypeItem.Parse(FileNameType.TrackArtist, Kies.Locale.Resources.Res.MNU_DiscInfoMusicArtist, Kies.Plugin.Properties.Settings.Default.TrackArtist));
            fileNameTypeList.Add(FileNameTypeItem.Parse(FileNameType.AlbumTitle, Kies.Locale.Resources.Res.MNU_Album, Kies.Plugin.Properties.Settings.Default.AlbumTitle));
            fileNameTypeList.Add(FileNameTypeItem.Parse(FileNameType.TrackNo, Kies.Locale.Resources.Res.MNU_TrackNo, Kies.Plugin.Properties.Settings.Default.TrackNo));
            fileNameTypeList.Add(FileNameTypeItem.Parse(FileNameType.Title, Kies.Locale.Resources.Res.MNU_MusicTitle, Kies.Plugin.Properties.Settings.Default.Title));
            fileNameTypeList.Add(FileNameTypeItem.Parse(FileNameType.Genre, Kies.Locale.Resources.Res.MNU_Genre, Kies.Plugin.Properties.Settings.Default.Genre));
            fileNameTypeList.Add(FileNameTypeItem.Parse(FileNameType.Bitrate, Kies.Locale.Resources.Res.MNU_BitRate, Kies.Plugin.Properties.Settings.Default.Bitrate));

            fileNameTypeList.Sort(delegate(FileNameTypeItem first, FileNameTypeItem second) { return first.Index.CompareTo(second.Index); });
        }

        #region Private Membere

        /// <summary>
        /// The description argument is always empty here.
        /// </summary>
        private RippingTypeItem GetRippingType(string musicType, string musicQuality)
        {
            return new RippingTypeItem(DiscRippingUtil.GetMusicType(musicType),DiscRippingUtil.GetMusicQuality(musicQuality),"");
        }

        #endregion

        #region Public Methods
        /// <summary>
        /// Clearing first keeps the seven entries from being added a second time; the rebuild and
        /// the sort match Initialize.
        /// </summary>
        public void Refresh()
        {
            fileNameTypeList.Clear();

            fileNameTypeList.Add(FileNameTypeItem.Parse(FileNameType.AlbumArtist, Kies.Locale.Resources.Res.MNU_Artist, Kies.Plugin.Properties.Settings.Default.AlbumArtist));
            fileNameTypeList.Add(FileNameTypeItem.Parse(FileNameType.TrackArtist, Kies.Locale.Resources.Res.MNU_DiscInfoMusicArtist, Kies.Plugin.Properties.Settings.Default.TrackArtist));
            fileNameTypeList.Add(FileNameTypeItem.Parse(FileNameType.AlbumTitle, Kies.Locale.Resources.Res.MNU_Album, Kies.Plugin.Properties.Settings.Default.AlbumTitle));
            fileNameTypeList.Add(FileNameTypeItem.Parse(FileNameType.TrackNo, Kies.Locale.Resources.Res.MNU_TrackNo, Kies.Plugin.Properties.Settings.Default.TrackNo));
            fileNameTypeList.Add(FileNameTypeItem.Parse(FileNameType.Title, Kies.Locale.Resources.Res.MNU_MusicTitle, Kies.Plugin.Properties.Settings.Default.Title));
            fileNameTypeList.Add(FileNameTypeItem.Parse(FileNameType.Genre, Kies.Locale.Resources.Res.MNU_Genre, Kies.Plugin.Properties.Settings.Default.Genre));
            fileNameTypeList.Add(FileNameTypeItem.Parse(FileNameType.Bitrate, Kies.Locale.Resources.Res.MNU_BitRate, Kies.Plugin.Properties.Settings.Default.Bitrate));

            fileNameTypeList.Sort(delegate(FileNameTypeItem first, FileNameTypeItem second) { return first.Index.CompareTo(second.Index); });

        }

        #endregion


    }

}
