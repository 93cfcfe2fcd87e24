/*
 * Holds one track's metadata as a mutable record that implements IAMGTrackInfo on top of Entity.
 * Five constructors take progressively more identifiers, and each creates empty Composers and
 * Performers lists so callers can add to them at once.
 */
using AMG.Lasso;
using Kies.Interface.Multimedia.Metadata;
using System.Collections.Generic;

namespace Kies.Common.Metadata.AMG
{
    public sealed class AMGTrackInfo : Entity, IAMGTrackInfo
    {
        // Constructors

        #region Constructors

        public AMGTrackInfo()
        {
            // Properties

            Composers = new List<IAMGPerformerInfo>();
            Performers = new List<IAMGPerformerInfo>();
        }

        public AMGTrackInfo(string id)
        {
            this.Id = id;

            // Properties

            Composers = new List<IAMGPerformerInfo>();
            Performers = new List<IAMGPerformerInfo>();
        }

        public AMGTrackInfo(string id, string title)
        {
            this.Id = id;
            this.Title = title;

            // Properties

            Composers = new List<IAMGPerformerInfo>();
            Performers = new List<IAMGPerformerInfo>();
        }

        /// <summary>
        /// The reading goes to the inherited NameYomi, while the title goes to the Title declared
        /// here, so the two are stored separately.
        /// </summary>
        public AMGTrackInfo(string id, string title, string titleYomi)
        {
            this.Id = id;
            this.Title = title;
            base.NameYomi = titleYomi;

            // Properties

            Composers = new List<IAMGPerformerInfo>();
            Performers = new List<IAMGPerformerInfo>();
        }

        /// <summary>
        /// keyTitle is written to the inherited KeyName; the other arguments are handled as in the
        /// three-argument constructor.
        /// </summary>
        public AMGTrackInfo(string id, string title, string titleYomi, string keyTitle)
        {
            this.Id = id;
            this.Title = title;
            base.NameYomi = titleYomi;
            base.KeyName = keyTitle;

            // Properties

            Composers = new List<IAMGPerformerInfo>();
            Performers = new List<IAMGPerformerInfo>();
        }

        #endregion // Constructors

        #region Number

        /// <summary>
        /// Defaults to 0 until set; nothing here checks it against the order of a disc's Tracks
        /// list.
        /// </summary>
        public int Number
        {
            get;
            set;
        }

        #endregion // Number

        #region Title

        public string Title
        {
            get;
            set;
        }

        #endregion // Title

        #region Genre

        /// <summary>
        /// Starts null in every constructor, unlike AMGPerformerInfo.Genre.
        /// </summary>
        public Genre Genre
        {
            get;
            set;
        }

        #endregion // Genre

        #region IsAMGPick

        public bool IsAMGPick
        {
            get;
            set;
        }

        #endregion // IsAmgPick

        #region Isrc

        public string Isrc
        {
            get;
            set;
        }

        #endregion // Isrc

        #region Length

        public int Length
        {
            get;
            set;
        }

        #endregion // Length

        #region Composers

        /// <summary>
        /// Composers and Performers both hold IAMGPerformerInfo, so the same performer object can
        /// appear in both lists.
        /// </summary>
        public IList<IAMGPerformerInfo> Composers
        {
            get;
            set;
        }

        #endregion // Composers

        #region Performers

        public IList<IAMGPerformerInfo> Performers
        {
            get;
            set;
        }

        #endregion // Performers
    }
}
