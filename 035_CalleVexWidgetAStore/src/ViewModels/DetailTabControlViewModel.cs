/*
 * Groups the per-product detail tabs. The description, screenshot and comments view models are
 * always created from the product ID, and an event view model only when the product's event flag
 * parses as true. LoadModel, Activate and DeActivate forward to each child that exists, and
 * Activate and DeActivate then run the base version for this container too. Disposal runs the base
 * cleanup first, then disposes and drops each child.
 */
using System.Windows;
using CalleVex.Widget.AStore.Controllers;
using CalleVex.Widget.AStore.Models;

namespace CalleVex.Widget.AStore.ViewModels
{
    public class DetailTabControlViewModel : PageItemViewModelBase
    {
        public DetailTabDescriptionViewModel DescriptionViewModel
        {
            get { return _descriptionViewModel; }
            set
            {
                _descriptionViewModel = value;
                OnPropertyChanged("DescriptionViewModel");
            }
        }

        public DetailTabScreenShotViewModel ScreenShotViewModel
        {
            get { return _screenShotViewModel; }
            set
            {
                _screenShotViewModel = value;
                OnPropertyChanged("ScreenShotViewModel");
            }
        }

        public DetailTabCommentsViewModel CommentsViewModel
        {
            get { return _commentsViewModel; }
            set
            {
                _commentsViewModel = value;
                OnPropertyChanged("CommentsViewModel");
            }
        }
        public DetailTabEventViewModel EventViewModel
        {
            get { return _eventViewModel; }
            set
            {
                _eventViewModel = value;
                OnPropertyChanged("EventViewModel");
            }
        }

        /// <summary>
        /// False unless product.EventYN parses as boolean true; it decides whether EventViewModel
        /// exists.
        /// </summary>
        public bool IsEventYn
        {
            get
            {
                return _isEventYn;
            }
            set
            {
                _isEventYn = value;
                OnPropertyChanged("IsEventYn");
            }
        }

        private bool _isEventYn;


        private DetailTabDescriptionViewModel _descriptionViewModel;
        private DetailTabScreenShotViewModel _screenShotViewModel;
        private DetailTabCommentsViewModel _commentsViewModel;
        private DetailTabEventViewModel _eventViewModel;

        protected override void OnDispose()
        {
            base.OnDispose();

            // The null checks matter because EventViewModel is never created for non-event
            // products, and cleared fields mean a later call finds nothing to dispose here.
            if (_descriptionViewModel != null)
            {
                _descriptionViewModel.Dispose();
                _descriptionViewModel = null;
            }

            if (_screenShotViewModel != null)
            {
                _screenShotViewModel.Dispose();
                _screenShotViewModel = null;
            }

            if (_commentsViewModel != null)
            {
                _commentsViewModel.Dispose();
                _commentsViewModel = null;
            }

            if (_eventViewModel != null)
            {
                _eventViewModel.Dispose();
                _eventViewModel = null;
            }
        }

        /// <summary>
        /// Does not call the base LoadModel, so the container issues no load job of its own; only
        /// the children load.
        /// </summary>
        public override void LoadModel()
        {
            if (_descriptionViewModel != null)
            {
                _descriptionViewModel.LoadModel();
            }

            if (_screenShotViewModel != null)
            {
                _screenShotViewModel.LoadModel();
            }

            if (_commentsViewModel != null)
            {
                _commentsViewModel.LoadModel();
            }

            if (_eventViewModel != null)
            {
                _eventViewModel.LoadModel();
            }
        }
        /// <summary>
        /// Children are activated before the base subscribes this container to manager replies.
        /// </summary>
        public override void Activate()
        {
            if (_descriptionViewModel != null)
                _descriptionViewModel.Activate();

            if (_screenShotViewModel != null)
                _screenShotViewModel.Activate();

            if (_commentsViewModel != null)
                _commentsViewModel.Activate();

            if (_eventViewModel != null)
                _eventViewModel.Activate();

            base.Activate();
        }

        /// <summary>
        /// Children are deactivated first, then the base removes this container's own subscription.
        /// </summary>
        public override void DeActivate()
        {
            if (_descriptionViewModel != null)
                _descriptionViewModel.DeActivate();

            if (_screenShotViewModel != null)
                _screenShotViewModel.DeActivate();

            if (_commentsViewModel != null)
                _commentsViewModel.DeActivate();

            if (_eventViewModel != null)
                _eventViewModel.DeActivate();

            base.DeActivate();
        }

        #region Constructor, Destructor

        /// <summary>
        /// product must be non-null; its ProductID is passed to every child.
        /// </summary>
        public DetailTabControlViewModel(Product product)
        {
            bool isEventYn = false;
            // bool.TryParse accepts only true or false, ignoring case: "True" sets IsEventYn,
            // while "Y" or null fails and leaves it false.
            if (bool.TryParse(product.EventYN, out isEventYn))
            {
                IsEventYn = isEventYn;
            }
            else
            {
                isEventYn = false;
            }

            this.DescriptionViewModel = new DetailTabDescriptionViewModel(product.ProductID);
            this.ScreenShotViewModel = new DetailTabScreenShotViewModel(product.ProductID);
            this.CommentsViewModel = new DetailTabCommentsViewModel(product.ProductID);

            // Reads the property set above, so the event tab depends on the parse result.
            if (this.IsEventYn)
            {
                this.EventViewModel = new DetailTabEventViewModel(product.ProductID);
            }
        }
        ~DetailTabControlViewModel()
        {

        }
        #endregion
    }
}
