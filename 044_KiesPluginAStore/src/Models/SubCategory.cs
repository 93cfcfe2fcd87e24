/*
 * Describes one sub-category under a main category, with a real-name check flag, and keeps
 * selection and expansion state for data binding. IsSelected and IsExpanded raise PropertyChanged
 * through the private string overload of OnPropertyChanged. That overload wraps the name in event
 * args and calls the protected virtual overload, so a subclass can override that one method to see
 * or change every notification.
 */
using System;
using System.ComponentModel;

namespace Kies.Plugin.AStore.Models
{
    /// <summary>
    /// SubCategory
    /// </summary>
    public class SubCategory : AStoreModelBase, INotifyPropertyChanged
    {
        // isSelected
        private bool isSelected = false;
        
        /// <summary>
        /// MainCategoryID
        /// </summary>
        public String MainCategoryID { get; set; }

        /// <summary>
        /// CategoryName
        /// </summary>
        public String SubCategoryName { get; set; }

        /// <summary>
        /// SubCategoryID
        /// </summary>
        public String SubCategoryID { get; set; }

        /// <summary>
        /// Whether the sub-category needs the real-name check.
        /// </summary>
        public bool NameAuthYn { get; set; }

        /// <summary>
        /// IsSelected
        /// </summary>
        public bool IsSelected
        {
            get
            {
                // Starts false, so a new sub-category is unselected until a binding or caller sets
                // it.
                return this.isSelected;
            }

            set
            {
                // Notifies only on a real change; setting the same value again raises nothing,
                // which keeps two-way bindings from echoing the change back.
                if (value != this.isSelected)
                {
                    this.isSelected = value;
                    this.OnPropertyChanged("IsSelected");
                }
            }
        }

        /// <summary>
        /// isExpanded
        /// </summary>
        private bool isExpanded = true;

        /// <summary>
        /// IsExpanded
        /// </summary>
        public bool IsExpanded
        {
            get
            {
                // Starts true, unlike isSelected, so a new sub-category is shown expanded.
                return this.isExpanded;
            }

            set
            {
                if (value != this.isExpanded)
                {
                    this.isExpanded = value;
                    this.OnPropertyChanged("IsExpanded");
                }
            }
        }

        /// <summary>
        /// PropertyChanged
        /// </summary>
        public event PropertyChangedEventHandler PropertyChanged;

        /// <summary>
        /// OnPropertyChanged
        /// </summary>
        protected virtual void OnPropertyChanged(PropertyChangedEventArgs e)
        {
            // With no subscribers the event is null, and invoking it would throw, so the check
            // skips raising it.
            if (this.PropertyChanged != null)
            {
                this.PropertyChanged(this, e);
            }
        }

        /// <summary>
        /// OnPropertyChanged
        /// </summary>
        private void OnPropertyChanged(string propertyName)
        {
            // Every property setter funnels through here, so an override of the args overload sees
            // all notifications.
            this.OnPropertyChanged(new PropertyChangedEventArgs(propertyName));
        }
    }
}
