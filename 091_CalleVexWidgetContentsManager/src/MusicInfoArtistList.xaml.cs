/*
 * Shows a list of artists: assigning ArtistList turns each ArtistInfo into an ArtistTemplateData,
 * whose labelled strings and show flags the ListBox item template binds to, and sets that list as
 * the ListBox items. When each item's Image loads, its handler finds the owning ListBoxItem, takes
 * its ArtistTemplateData content and passes the image URL to AsyncDraw with this control's
 * dispatcher. IsUseArtwork is read only while items are built, so it must be set before
 * ArtistList, or Refresh must be called again after changing it.
 */
using System;
using CalleVex.Common.Util;
using System.Collections.Generic;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Documents;
using System.Windows.Ink;
using CalleVex.UI.Common;
using CalleVex.Common.Data;
using System.Windows.Controls.Primitives;
using CalleVex.Common.Resources;

namespace CalleVex.Widget.ContentsManager
{
	/// <summary>
	/// MusicInfo 화면에 Artist 정보를 담당하는 표시 컴포넌트
	/// </summary>
	public partial class MusicInfoArtistList : UserControl
	{
        /// <summary>
        /// Source list kept for Refresh; while it is null, Refresh does nothing.
        /// </summary>
        IList<ArtistInfo> _artistList;

		/// <summary>
		/// 기본 생성자
		/// </summary>
		public MusicInfoArtistList()
		{
			InitializeComponent();
		}

        /// <summary>
        /// ArtistInfo List 프로퍼티;
        /// </summary>
        public IList<ArtistInfo> ArtistList
        {
            get { return _artistList; }
            set
            {
                // Every assignment rebuilds the displayed items at once, even when the same list
                // is assigned again.
                _artistList = value;
                Refresh();
            }

        }
		public bool IsUseArtwork
		{
			get;
			set;
		}
        /// <summary>
        /// Refresh all static content
        /// </summary>
        public void Refresh()
        {
            // With a null list the ListBox keeps whatever items it showed before.
            if (_artistList == null) return;
            try
            {
                // A fresh list is built on every call, so changes made to earlier
                // ArtistTemplateData objects are dropped.
                IList<ArtistTemplateData> listData = new List<ArtistTemplateData>();
                int size = _artistList.Count;
                for (int i = 0; i < size; i++)
                {
                    ArtistTemplateData artistdata = new ArtistTemplateData(_artistList[i], IsUseArtwork);
                    listData.Add(artistdata);
                }
                // 리스트 바인딩 위해.
                this.ui_lbxArtist.ItemsSource = listData;
            }
            catch (Exception ex)
            {
                // A failure while building items is shown to the user, and ItemsSource keeps its
                // previous value because it is set only after the loop finishes.
                MessageBox.Show(ex.Message);
                return;
            }
        }

        /// <summary>
        /// 아티스트 정보의 imgage 데이타 적용
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void ui_imgArtist_Loaded(object sender, RoutedEventArgs e)
        {
            // data 표시
            try
            {
                Image img = (Image)sender;
                if (img != null)
                {
                    // The Image sits inside the item template, so its nearest ListBoxItem ancestor
                    // holds the ArtistTemplateData as Content; if no ancestor is found or the
                    // content is another type, the null reference is caught below and the image
                    // stays empty.
                    ListBoxItem parent = (ListBoxItem)VisualTreeSearch.FindParentControlOfType(sender, typeof(ListBoxItem));
                    ArtistTemplateData data = parent.Content as ArtistTemplateData;
                    AsyncDraw aDraw = new AsyncDraw();
                    aDraw.DrawUrl(img, data.ImageUrl, this.Dispatcher);
                }
            }
            catch(Exception)
            {
                return;
            }
            
        }

        /// <summary>
        /// Display form of one ArtistInfo: each non-empty field gets a resource label and a space
        /// in front, and its matching show flag is set true; null or empty fields stay null with
        /// the flag false.
        /// </summary>
        public class ArtistTemplateData
        {
            public String ArtistName { get; set; }
            public String ImageUrl { get; set; }
            public String GroupMembers { get; set; }
            public String ActiveYears { get; set; }
            public String Birth { get; set; }
            public String Death { get; set; }
            public String BirthPlace { get; set; }
            public String Genre { get; set; }
            public String Styles { get; set; }

			public bool isGroupmembersShow { get; set; }
			public bool isActiveYearsShow { get; set; }
			public bool isBirthShow { get; set; }
			public bool isDeathShow { get; set; }
			public bool isBirthPlaceShow { get; set; }
			public bool isGenreShow { get; set; }
			public bool isStylesShow { get; set; }

			public bool isAMGArtworkShow { get; set; }

			public ArtistTemplateData(ArtistInfo info, bool isUseArtwork)
			{
                // For a null info every string stays null and every flag stays false, including
                // isAMGArtworkShow.
                if (info == null) return;
				ArtistName = info.ArtistName;
				ImageUrl = info.ImageUrl;

				if (info.GroupMembers != null && info.GroupMembers != "")
				{
					GroupMembers = Res.CTM_Members + " " + info.GroupMembers;
					isGroupmembersShow = true;
				}

				if (info.ActiveYears != null && info.ActiveYears != "")
				{
					ActiveYears = Res.CTM_ActiveYear + " " + info.ActiveYears;
					isActiveYearsShow = true;
				}

				if (info.Birth != null && info.Birth != "")
				{
					// Group members are handled first because they choose the Birth and Death
					// labels: for GroupMembers "A, B" and Birth "1965", Birth gets the
					// group-formed label rather than the birth-date label.
					if (isGroupmembersShow == true)
						Birth = Res.CTM_GroupFormed + " " + info.Birth;
					else
						Birth = Res.CTM_BirthDate + " " + info.Birth;
					isBirthShow = true;
				}

				if (info.Death != null && info.Death != "")
				{
					if (isGroupmembersShow == true)
						Death = Res.CTM_GroupDisbanded + " " + info.Death;
					else
						Death = Res.CTM_DeathDate + " " + info.Death;
					isDeathShow = true;
				}

				if (info.Genre != null && info.Genre != "")
				{
					Genre = Res.CTM_GenreColon + " " + info.Genre;
					isGenreShow = true;
				}

				if (info.Styles != null && info.Styles != "")
				{
					Styles = Res.CTM_Styles + " " + info.Styles;
					isStylesShow = true;
				}

				isAMGArtworkShow = isUseArtwork;
			}
		}
    }
}
