using System.ComponentModel;

namespace Kies.Plugin.AStore.Controllers.Commons
{
    /// <summary>
    /// Line-map-item class.
    /// </summary>
    public class AStoreLineMapItem : INotifyPropertyChanged
    {
        #region PageViewName

        /// <summary>
        /// Gets the value of PageViewName.
        /// </summary>    
        public PageName PageViewName
        {
            // Fixed at construction; only the title can change later.
            get { return this._pageViewName; }
        }

        private PageName _pageViewName;
        #endregion

        #region LineMapTitle

        /// <summary>
        /// Gets the value of LineMapTitle.
        /// </summary>
        public string LineMapTitle
        {
            get
            {
                return this._lineMapTitle;
            }

            set
            {
                // Raises change notification so a bound breadcrumb label updates when the title is
                // renamed.
                this._lineMapTitle = value;
                this.OnPropertyChanged("LineMapTitle");
            }
        }

        private string _lineMapTitle;
        #endregion

        #region IsLastItem

        /// <summary>
        /// Raises no change notification, so a binding does not see changes made after it first
        /// reads the value.
        /// </summary>
        public bool IsLastItem
        {
            get { return this._isLastItem; }
            set { this._isLastItem = value; }
        }

        private bool _isLastItem;

        #endregion

        /// <summary>
        /// Creates a new instance of AStoreLineMapItem
        /// </summary>
        /// <param name="pageViewName"></param>
        /// <param name="lineMapTitle"></param>
        /// <remarks>For Dynamic Category.</remarks>
        public AStoreLineMapItem(PageName pageViewName, string lineMapTitle)
            : this(pageViewName, lineMapTitle, false)
        {
        }

        /// <summary>
        /// Creates a new instance of AStoreLineMapItem
        /// </summary>
        /// <param name="pageViewName"></param>
        /// <param name="lineMapTitle"></param>
        /// <param name="isLastItem"></param>
        /// <remarks>For Static Category.</remarks>
        public AStoreLineMapItem(PageName pageViewName, string lineMapTitle, bool isLastItem)
        {
            // Fields are set directly, so the constructor raises no change notification.
            this._pageViewName = pageViewName;
            this._lineMapTitle = lineMapTitle;
            this._isLastItem = isLastItem;
        }

        /// <summary>
        /// Occurs when a property value changes.
        /// </summary>
        public event PropertyChangedEventHandler PropertyChanged;

        /// <summary>
        /// Raises the <see cref="INotifyPropertyChanged.PropertyChanged" /> event.
        /// </summary>
        /// <param name="propertyName">Name of the property that changed.</param>
        protected virtual void OnPropertyChanged(string propertyName)
        {
            // Copied to a local first so a handler removed on another thread between the null
            // check and the call cannot cause a null reference.
            var propertyChanged = this.PropertyChanged;
            if (propertyChanged != null)
            {
                var eventArgs = new PropertyChangedEventArgs(propertyName);
                propertyChanged(this, eventArgs);                
            }
        }
    }
}
