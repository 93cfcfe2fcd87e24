/**
 * @file	plugin/DiscRipping/CDInfoDlgVM.cs
 *
 * @brief	Defines the CDInfoDlgVM class.
 */
using System;
using System.Windows.Input;
using Kies.MVVM;
using Kies.Plugin.DiscRipping.Popup;

namespace Kies.Plugin.DiscRipping
{
    /**
     * @class	CDInfoDlgVM
     *
     * @brief	Defines the CDInfoDlgVM class.
     * 
     * @sa	Kies.MVVM.ViewModelBase
     */

    internal class CDInfoDlgVM : ViewModelBase
    {
        #region Property

        public String AlbumArtist { get; set; }

        public String AlbumComposer { get; set; }

        public String AlbumTitle { get; set; }

        public String AlbumGenre { get; set; }

        public String AlbumIssuedYear { get; set; }

        public String AlbumDiskNo { get; set; }

        public String AlbumTotalDiskNo { get; set; }

        public Int32 AlbumTotalTrackCount { get; set; }

        public String AlbumTotalPlaytime { get; set; }

        #endregion

        #region constructor

        /// <summary>
        /// Copies the album fields into flat properties once, so later changes to the RippingAlbum
        /// do not show here. A null genre becomes an empty string, and the track count and total
        /// play time come from the album's item list.
        /// </summary>
        public CDInfoDlgVM(RippingAlbum albumItem)
        {
            AlbumArtist = albumItem.Artist;
            AlbumComposer = albumItem.Composer;
            AlbumTitle = albumItem.AlbumTitle;
            AlbumGenre = (albumItem.Genre != null) ? albumItem.Genre.Description : string.Empty;
            AlbumIssuedYear = albumItem.IssueYear;
            AlbumDiskNo = albumItem.CDNumber;
            AlbumTotalDiskNo = albumItem.TotalDiscNumber;
            AlbumTotalTrackCount = albumItem.List.Count;

            // The sum is kept in a long, which is the argument type GetPlayLength takes.
            long totalplaylength = 0;
            foreach (RippingItem item in albumItem.List)
            {
                totalplaylength += item.PlayLength;
            }
            AlbumTotalPlaytime = GetPlayLength(totalplaylength);
        }

        /// <summary>
        /// Splits the count into whole minutes and a two-digit remainder, with no rollover into
        /// hours. For example, 3725 gives 62 and 5, shown as "62:05".
        /// </summary>
        private string GetPlayLength(long playLength)
        {
            long minutes = playLength / 60;
            return minutes.ToString() + ":" + (playLength % 60).ToString("00");
        }

        #endregion

        #region Confirm Command

        private RelayCommand _ConfirmCommand = null;

        public ICommand ConfirmCommand
        {
            get
            {
                if (this._ConfirmCommand == null)
                {
                    this._ConfirmCommand = new RelayCommand(new Action<object>(ConfirmCommand_Execute), (object canexecute) =>
                    {
                        return true;
                    });
                }

                return this._ConfirmCommand;
            }
        }

        /// <summary>
        /// Only closes the dialog passed as the parameter and writes nothing back.
        /// </summary>
        public void ConfirmCommand_Execute(object sender)
        {
            CDInfoDlg eventsender = sender as CDInfoDlg;
            if (eventsender != null)
            {
                eventsender.Close();
            }
        }

        #endregion
    }

}
