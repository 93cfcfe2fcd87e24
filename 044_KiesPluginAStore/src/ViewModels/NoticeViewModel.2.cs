using System.Windows.Input;
using Kies.MVVM;
using Kies.Plugin.AStore.Controllers;

namespace Kies.Plugin.AStore.ViewModels
{
    /// <summary>
    /// Notice popup. Confirming or closing it opens the Promotion popup with the same request args,
    /// so the promotion always follows the notice.
    /// </summary>
    public class NoticeViewModel : LayerPopupViewModelBase
    {
        private RelayCommand _confirmCommand;

        private string _notiTitle;
        private string _notiDescription;
        private string _notiType;
        /// <summary>
        /// Starts with an empty args object so the parameterless constructor still has something to
        /// pass to the Promotion popup.
        /// </summary>
        private NoticeRequestArgs noticeRequestArgs = new NoticeRequestArgs();
        public string NotiType
        {
            get { return _notiType; }
            set { _notiType = value; OnPropertyChanged("NotiType"); }
        }
        public string NotiTitle
        {
            get { return _notiTitle; }
            set { _notiTitle = value; OnPropertyChanged("NotiTitle"); }
        }
        public string NotiDescription
        {
            get { return _notiDescription; }
            set { _notiDescription = value; OnPropertyChanged("NotiDescription"); }
        }

        public ICommand ConfirmCommand
        {
            get { return _confirmCommand ?? (_confirmCommand = new RelayCommand(param => OnConfirm(param))); }
        }


        #region Constructor, Destructor
        public NoticeViewModel()
        {
        }

        public NoticeViewModel(NoticeRequestArgs args)
        {
            // NotiType is filled from the title field, not from a type field of the args.
            this.NotiType = args.NotificationTitle;
            this.NotiTitle = args.NotificationTitle;
            this.NotiDescription = args.NotificationContent;
            noticeRequestArgs = args;
        }

        ~NoticeViewModel()
        {
        }
        #endregion

        #region Event Handler
        private void OnConfirm(object param)
        {
            base.Close(null);
            OpenLayerPopup(LayerPopupName.Promotion, noticeRequestArgs);
        }
        #endregion

        /// <summary>
        /// Overridden so that dismissing the notice opens the promotion the same way Confirm does.
        /// </summary>
        protected override void Close(object param)
        {
            base.Close(null);
            OpenLayerPopup(LayerPopupName.Promotion, noticeRequestArgs);
        }
    }
}
