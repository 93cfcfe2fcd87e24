/*
 * Holds one album's metadata as a plain mutable record that implements IAMGAlbumInfo on top of
 * Entity. Each of the three constructors stores the identifiers it is given and creates an empty
 * list for every collection property, so callers can add releases, credits, discs, styles, tones,
 * similar albums and themes at once without null checks. Scalars and the Artist and Genre
 * references keep their defaults until a caller sets them. Nothing here validates, copies or links
 * values; other code fills and reads them.
 */
using AMG.Lasso;
using Kies.Interface.Multimedia.Metadata;
using System.Collections.Generic;

namespace Kies.Common.Metadata.AMG
{
    public sealed class AMGAlbumInfo : Entity, IAMGAlbumInfo
    {
        #region Constructors

        /// <summary>
        /// Leaves Id and Title unset; Id is not declared in this class, so it comes from Entity.
        /// </summary>
        public AMGAlbumInfo()
        {
            // Properties

            Releases = new List<IAlbumReleaseInfo>();
            Credits = new List<IAlbumCreditInfo>();
            Discs = new List<IAlbumDiscInfo>();
            Styles = new List<IStyleInfo>();
            Tones = new List<IToneInfo>();
            Similar = new List<IAMGAlbumInfo>();
            Themes = new List<IThemeInfo>();
        }

        public AMGAlbumInfo(string id)
        {
            // Properties

            this.Id = id;
            Releases = new List<IAlbumReleaseInfo>();
            Credits = new List<IAlbumCreditInfo>();
            Discs = new List<IAlbumDiscInfo>();
            Styles = new List<IStyleInfo>();
            Tones = new List<IToneInfo>();
            Similar = new List<IAMGAlbumInfo>();
            Themes = new List<IThemeInfo>();
        }

        public AMGAlbumInfo(string id, string title)
        {
            this.Id = id;
            this.Title = title;

            // Properties

            Releases = new List<IAlbumReleaseInfo>();
            Credits = new List<IAlbumCreditInfo>();
            Discs = new List<IAlbumDiscInfo>();
            Styles = new List<IStyleInfo>();
            Tones = new List<IToneInfo>();
            Similar = new List<IAMGAlbumInfo>();
            Themes = new List<IThemeInfo>();
        }

        #endregion // Constructors

        #region Artist

        /// <summary>
        /// Starts null in every constructor, unlike the lists, so readers must check it before use.
        /// </summary>
        public IAMGPerformerInfo Artist
        {
            get;
            set;
        }
        #endregion // Artist

        #region Title

        public string Title
        {
            get;
            set;
        }
        #endregion // Title

        #region Rating

        public int Rating
        {
            get;
            set;
        }
        #endregion // Rating

        #region ImageUri

        public string ImageUri
        {
            get;
            set;
        }
        #endregion // ImageUri

        #region IsAmgPick

        public bool IsAMGPick
        {
            get;
            set;
        }
        #endregion // IsAmgPick

        #region Length

        public int Length
        {
            get;
            set;
        }
        #endregion // Length

        #region Copyright

        public string Copyright
        {
            get;
            set;
        }
        #endregion // Copyright

        #region Date

        /// <summary>
        /// Kept as a string, so no date parsing or format check happens here.
        /// </summary>
        public string Date
        {
            get;
            set;
        }
        #endregion // Date

        #region Genre

        /// <summary>
        /// Starts null here, whereas AMGPerformerInfo creates an empty Genre in its constructors.
        /// </summary>
        public Genre Genre
        {
            get;
            set;
        }
        #endregion // Genre

        #region Review

        public string Review
        {
            get;
            set;
        }

        #endregion // Review

        #region DiscCount

        /// <summary>
        /// Set separately from Discs, and nothing keeps the two in step, so an album holding two
        /// disc entries can still report 0.
        /// </summary>
        public int DiscCount
        {
            get;
            set;
        }

        #endregion // DiscCount

        #region Releases

        public IList<IAlbumReleaseInfo> Releases
        {
            get;
            set;
        }

        #endregion // Releases

        #region Credits

        public IList<IAlbumCreditInfo> Credits
        {
            get;
            set;
        }

        #endregion // Credits

        #region Discs

        public IList<IAlbumDiscInfo> Discs
        {
            get;
            set;
        }

        #endregion // Discs

        #region Styles

        public IList<IStyleInfo> Styles
        {
            get;
            set;
        }

        #endregion // Styles

        #region Tones

        public IList<IToneInfo> Tones
        {
            get;
            set;
        }

        #endregion // Tones

        #region Similar

        /// <summary>
        /// Holds references to other album objects, which may in turn list this one; the class
        /// never walks the list, so code that recurses through it must track what it has visited.
        /// </summary>
        public IList<IAMGAlbumInfo> Similar
        {
            get;
            set;
        }

        #endregion // Similar

        #region Themes

        public IList<IThemeInfo> Themes
        {
            get;
            set;
        }

        #endregion // Themes
    }
}
