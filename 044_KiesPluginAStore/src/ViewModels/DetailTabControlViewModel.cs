/*
 * Builds the tab view models for one product's detail page and passes lifecycle calls on to them
 * as a group. The constructor always creates the description, screenshot, movie and comments tabs
 * from the product ID, and creates the event tab only when the product's EventYN parses as true.
 * LoadModel, Activate and DeActivate forward to each child that is not null. Activate and
 * DeActivate call the base only after the children. OnDispose calls the base first, then disposes
 * each child and clears its field.
 */
using System;
using Kies.Plugin.AStore.Controllers;
using Kies.Plugin.AStore.Controllers.Utils;
using Kies.Plugin.AStore.Models;
using System.Windows;
using System.Windows.Controls;

namespace Kies.Plugin.AStore.ViewModels
{
    public class DetailTabControlViewModel : PageItemViewModelBase
    {
        #region Private Member
        /// <summary>
        /// Decides whether the event tab exists; it stays false unless the constructor parses a
        /// true EventYN.
        /// </summary>
        private bool _isEventYn = false;
        private DetailTabDescriptionViewModel _descriptionViewModel;
        private DetailTabScreenShotViewModel _screenShotViewModel;
        private DetailTabScreenMovieViewModel _screenMovieViewModel;
        private DetailTabCommentsViewModel _commentsViewModel;
        /// <summary>
        /// Stays null for products without an event, so every lifecycle method checks it before
        /// use.
        /// </summary>
        private DetailTabEventViewModel _eventViewModel;
        #endregion
        #region Public Member - Properties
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

        public DetailTabScreenMovieViewModel ScreenMovieViewModel
        {
            get { return _screenMovieViewModel; }
            set
            {
                _screenMovieViewModel = value;
                OnPropertyChanged("ScreenMovieViewModel");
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
        /// Only the constructor assigns this in the code here. Changing it later raises the
        /// notification but does not create or remove EventViewModel.
        /// </summary>
        public bool IsEventYn
        {
            get { return _isEventYn; }
            set
            {
                _isEventYn = value;
                OnPropertyChanged("IsEventYn");
            }
        }

        #endregion
        #region Constructor and Destructor
        /// <summary>
        /// The event flag must be settled before the children are built, because the check after
        /// the four fixed tabs reads IsEventYn to decide whether to create the event tab.
        /// </summary>
        public DetailTabControlViewModel(Product product)
        {
            bool isEventYn = false;
            // Boolean.TryParse accepts only "True" or "False" in any letter case, with surrounding
            // spaces allowed. For example, "true" gives true, while "Y" or null fails. On failure
            // only the local variable is assigned, so IsEventYn keeps its initial false.
            if(Boolean.TryParse(product.EventYN, out isEventYn))
            {
                IsEventYn = isEventYn;                
            }
            else
            {
                isEventYn = false;
            }
            

            DescriptionViewModel = new DetailTabDescriptionViewModel(product.ProductID);
            ScreenShotViewModel = new DetailTabScreenShotViewModel(product.ProductID);
            ScreenMovieViewModel = new DetailTabScreenMovieViewModel(product.ProductID);
            CommentsViewModel = new DetailTabCommentsViewModel(product.ProductID);
            // Only true adds a fifth tab; otherwise _eventViewModel stays null.
            if (IsEventYn)
            {
                EventViewModel = new DetailTabEventViewModel(product.ProductID);
            }            
        }
        /// <summary>
        /// The finalizer has no body and releases nothing; the children are released only through
        /// OnDispose.
        /// </summary>
        ~DetailTabControlViewModel()
        {
        }
        #endregion

        #region Override Functions        
        /// <summary>
        /// Each child is disposed and its field set to null. A later LoadModel, Activate or
        /// DeActivate then finds the null and skips that child instead of using a disposed object.
        /// </summary>
        protected override void OnDispose()
        {
            base.OnDispose();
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
            if (_screenMovieViewModel != null)
            {
                _screenMovieViewModel.Dispose();
                _screenMovieViewModel = null;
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
        /// Asks each existing tab to load its own data, in tab order, and does not call the base
        /// implementation.
        /// </summary>
        public override void LoadModel()
        {
            if (_descriptionViewModel != null)
            { _descriptionViewModel.LoadModel(); }
            if (_screenShotViewModel != null)
            { _screenShotViewModel.LoadModel(); }
            if (_screenMovieViewModel != null)
            { _screenMovieViewModel.LoadModel(); }
            if (_commentsViewModel != null)
            { _commentsViewModel.LoadModel(); }
            if (_eventViewModel != null)
            { _eventViewModel.LoadModel(); }
        }

        /// <summary>
        /// Children are activated in tab order before the base activation runs.
        /// </summary>
        public override void Activate()
        {
            if (_descriptionViewModel != null)
            { _descriptionViewModel.Activate(); }
            if (_screenShotViewModel != null)
            { _screenShotViewModel.Activate(); }
            if (_screenMovieViewModel != null)
            { _screenMovieViewModel.Activate(); }
            if (_commentsViewModel != null)
            { _commentsViewModel.Activate(); }
            if (_eventViewModel != null)
            { _eventViewModel.Activate(); }
            base.Activate();
        }
        /// <summary>
        /// Mirrors Activate: children are deactivated first, then the base.
        /// </summary>
        public override void DeActivate()
        {            
            if (_descriptionViewModel != null)
            { _descriptionViewModel.DeActivate(); }
            if (_screenShotViewModel != null)
            { _screenShotViewModel.DeActivate(); }
            if (_screenMovieViewModel != null)
            { _screenMovieViewModel.DeActivate(); }
            if (_commentsViewModel != null)
            { _commentsViewModel.DeActivate(); }
            if (_eventViewModel != null)
            { _eventViewModel.DeActivate(); }   
            base.DeActivate();
        }
        #endregion
    }
}
