/*
 * Holds one performer's metadata as a mutable record that implements IAMGPerformerInfo on top of
 * Entity. All three constructors create empty lists for albums, followers, influences, similar
 * performers, styles, members and active years, plus a fresh Genre object, so none of these start
 * null. Links to other performers and albums are plain references, so a set of these objects forms
 * a graph that other code fills in and reads.
 */
using AMG.Lasso;
using Kies.Interface.Multimedia.Metadata;
using System.Collections.Generic;

namespace Kies.Common.Metadata.AMG
{
    public sealed class AMGPerformerInfo : Entity, IAMGPerformerInfo
    {

        #region Constructors

        public AMGPerformerInfo()
        {
            // Properties

            Albums = new List<IAMGAlbumInfo>();
            Followers = new List<IAMGPerformerInfo>();
            Influences = new List<IAMGPerformerInfo>();
            Similar = new List<IAMGPerformerInfo>();
            Styles = new List<IStyleInfo>();
            Members = new List<IAMGPerformerInfo>();
            YearsActive = new List<string>();
            // Unlike AMGAlbumInfo and AMGTrackInfo, whose Genre starts null, a performer begins
            // with an empty Genre instance.
            Genre = new Genre();
        }

        public AMGPerformerInfo(string id)
        {
            this.Id = id;

            //Properties
            Albums = new List<IAMGAlbumInfo>();
            Followers = new List<IAMGPerformerInfo>();
            Influences = new List<IAMGPerformerInfo>();
            Similar = new List<IAMGPerformerInfo>();
            Styles = new List<IStyleInfo>();
            Members = new List<IAMGPerformerInfo>();
            YearsActive = new List<string>();
            Genre = new Genre();

        }

        /// <summary>
        /// Name is not declared in this class, so the value goes to the inherited member; Id and
        /// the collections are set as in the other constructors.
        /// </summary>
        public AMGPerformerInfo(string id, string name)
        {
            this.Id = id;
            this.Name = name;

            //Properties
            Albums = new List<IAMGAlbumInfo>();
            Followers = new List<IAMGPerformerInfo>();
            Influences = new List<IAMGPerformerInfo>();
            Similar = new List<IAMGPerformerInfo>();
            Styles = new List<IStyleInfo>();
            Members = new List<IAMGPerformerInfo>();
            YearsActive = new List<string>();
            Genre = new Genre();


        }

        #endregion // Constructors

        #region Albums

        public IList<IAMGAlbumInfo> Albums
        {
            get;
            set;
        }

        #endregion // Albums

        #region Biography

        /// <summary>
        /// Starts null; only the collections and Genre are created by the constructors.
        /// </summary>
        public string Biography
        {
            get;
            set;
        }

        #endregion // Biography

        #region Followers

        public IList<IAMGPerformerInfo> Followers
        {
            get;
            set;
        }

        #endregion // Followers

        #region Influences

        public IList<IAMGPerformerInfo> Influences
        {
            get;
            set;
        }

        #endregion // Influences

        #region Similar

        public IList<IAMGPerformerInfo> Similar
        {
            get;
            set;
        }

        #endregion // Similar

        #region BirthDate

        /// <summary>
        /// Both dates are raw strings with no parsing or checks, and they stay null until set.
        /// </summary>
        public string BirthDate
        {
            get;
            set;
        }

        #endregion // BirthDate

        #region DeathDate

        public string DeathDate
        {
            get;
            set;
        }

        #endregion // DeathDate

        #region ImageUri

        public string ImageUri
        {
            get;
            set;
        }

        #endregion // ImageUri

        #region Genre

        public Genre Genre
        {
            get;
            set;
        }

        #endregion // Genre

        #region Styles

        public IList<IStyleInfo> Styles
        {
            get;
            set;
        }

        #endregion // Styles

        #region Members

        /// <summary>
        /// Entries are references to other performer objects, which may list this one back; code
        /// that follows Members, Followers, Influences or Similar recursively needs its own visited
        /// set.
        /// </summary>
        public IList<IAMGPerformerInfo> Members
        {
            get;
            set;
        }

        #endregion // Members

        #region YearsActive

        public IList<string> YearsActive
        {
            get;
            set;
        }

        #endregion // YearsActive
    }
}
