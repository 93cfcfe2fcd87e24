/*
 * Exposes one channel, its post items and the current selection to the view. It routes every
 * PodCastCommandArgs sent through PodCastCommand to the main module passed in at construction.
 * Arguments of any other type are ignored.
 */
using System.Collections;
using System.Collections.ObjectModel;
using System.Windows.Input;
using System.Windows.Media.Animation;
using CalleVex.Media;
using CalleVex.UI.Common;
using CalleVex.Widget.PodCast.Commands;
using System.Windows;
using System.Windows.Controls;

namespace CalleVex.Widget.PodCast.ViewModel
{
    /// <summary>
    /// ChannelInfo View Model
    /// </summary>
    public class ChannelInfoVM : ViewModelBase
    {

        #region Members
        private IMainModule _mainMethods;
        private PodCastChannelInfo _channelInfo;
        private ObservableCollection<PodCastPostItem> _podCastItemCollection;
        /// <summary>
        /// Holds the selected items as a non-generic IList, so entries are not typed as
        /// PodCastPostItem.
        /// </summary>
        private IList _selectedPodCastItems;

        #endregion

        #region Comannds
        private ICommand _podCastCommand;
        /// <summary>
        /// Created on first access and reused afterwards, so every binding shares one RelayCommand
        /// instance.
        /// </summary>
        public ICommand PodCastCommand
        {
            get
            {
                if (_podCastCommand == null)
                {
                    _podCastCommand = new RelayCommand(
                    PodCastCommand_Executed, PodCastCommand_CanExecute);
                }
                return _podCastCommand;
            }
        }
        #endregion

        #region Properties
        /// <summary>
        /// Get/Set Chacnnl Info
        /// </summary>
        public PodCastChannelInfo ChannelInfo
        {
            get
            {
                return _channelInfo;
            }
            set
            {
                this._channelInfo = value;
                // Raises the change notification on every assignment, including when the same
                // channel is assigned again.
                this.OnPropertyChanged("ChannelInfo");
            }
        }

        /// <summary>
        /// Get/Set Item collection
        /// </summary>
        public ObservableCollection<PodCastPostItem> PodCastItemCollection
        {
            get
            {
                return this._podCastItemCollection;
            }

            set
            {
                this._podCastItemCollection = value;
                this.OnPropertyChanged("PodCastItemCollection");
            }
        }

        /// <summary>
        /// Get/Set selected PostItems
        /// </summary>
        public IList SelectedPodCastItems
        {
            get
            {
                return this._selectedPodCastItems;
            }

            set
            {
                this._selectedPodCastItems = value;
                this.OnPropertyChanged("SelectedPodCastItems");
            }
        }
        #endregion

        /// <summary>
        /// PodCastChannelInfo initial constructor
        /// </summary>
        /// <param name="mainMethods">main module</param>
        public ChannelInfoVM(IMainModule mainMethods)
        {
            _mainMethods = mainMethods;

            this.InitializeData();
        }

        public void InitializeData()
        {
        }

        private void DownloadItem(PodCastPostItem item)
        {
        }

        private void PlayItem(PodCastPostItem item)
        {
        }

        private void DeleteItem(PodCastPostItem item)
        {
        }


        /// <summary>
        /// Always true, so controls bound to the command are never disabled by it.
        /// </summary>
        protected bool PodCastCommand_CanExecute(object arg)
        {
            return true;
        }

        /// <summary>
        /// Arguments that are not PodCastCommandArgs, or are null, do nothing. Others go to the
        /// main module's MainCommand, which fills in any results such as the NewGroupName or Result
        /// read by the popup.
        /// </summary>
        protected void PodCastCommand_Executed(object arg)
        {
            PodCastCommandArgs podcastargs = arg as PodCastCommandArgs;
            if (podcastargs != null)
            {
                _mainMethods.MainCommand(podcastargs);
            }
        }
    }
}
