/*
 * Ties a popup view model to its frame. Assigning the frame hooks its Loaded and PreviewClose
 * events, and PreviewClose unhooks both and deactivates the view model, ending its manager
 * subscription.
 */
using CalleVex.UI.Controls;
using System.Windows;

namespace CalleVex.Widget.AStore.ViewModels
{
    public abstract class PopupViewModelBase : ManagedViewModelBase
    {
        #region Properties
        public SubFrame PopupSubFrame
        {
            get
            {
                return _popupSubFrame;
            }
            // value must be non-null; each assignment adds another pair of handlers.
            set
            {
                _popupSubFrame = value;
                _popupSubFrame.Loaded += new RoutedEventHandler(_popupSubFrame_Loaded);
                _popupSubFrame.PreviewClose += new FeedbackEventHandler(_popupSubFrame_PreviewClose);
            }
        }
        #endregion Properties

        #region Method
        /// <summary>
        /// Does nothing until a frame has been assigned.
        /// </summary>
        virtual protected void ClosePopup()
        {
            if (_popupSubFrame != null)
            {
                _popupSubFrame.Close();
            }
        }
        #endregion Method

        #region Constructors and Destructors
        protected PopupViewModelBase()
        {
        }
        #endregion Constructors and Destructors

        #region Events
        void _popupSubFrame_Loaded(object sender, RoutedEventArgs e)
        {

        }

        void _popupSubFrame_PreviewClose(object obj, FeedbackEventArgs args)
        {
            _popupSubFrame.Loaded -= new RoutedEventHandler(_popupSubFrame_Loaded);
            _popupSubFrame.PreviewClose -= new FeedbackEventHandler(_popupSubFrame_PreviewClose);

            // Deactivating on close stops manager replies for a popup that is going away.
            DeActivate();
        }
        #endregion Events

        #region data
        private SubFrame _popupSubFrame;
        #endregion data
    }
}
