/*
 * Holds three bindable pieces of main-view state: the selected tab index, the current Nation and
 * the side expander setting. Each setter stores the value and raises PropertyChanged with the
 * property's name, even when the value is unchanged.
 */
using System.ComponentModel;
using CalleVex.Widget.AStore.Controllers;

namespace CalleVex.Widget.AStore.Models
{
    public class StaticModel : AStoreModelBase, INotifyPropertyChanged
    {
        #region Properties
        private int _mainTabSelectedIndex;
        private Nation _mainCurrentNation;
        private OpenSideExpander _openSideExpander;

		public int MainTabSelectedIndex
		{
			get
			{
				return _mainTabSelectedIndex;
			}
			set
			{
				_mainTabSelectedIndex = value;
                OnPropertyChanged("MainTabSelectedIndex");
			}
		}

		public Nation MainCurrentNation
		{
			get
			{
				return _mainCurrentNation;
			}
			set
			{
				_mainCurrentNation = value;
                OnPropertyChanged("MainCurrentNation");
			}
		}

        public OpenSideExpander OpenSideExpander
        {
            get
            {
                return _openSideExpander;
            }
            set
            {
                _openSideExpander = value;
                OnPropertyChanged("OpenSideExpander");
            }
        }
        #endregion
        #region INotifyPropertyChanged implement
        public event PropertyChangedEventHandler PropertyChanged;

        /// <summary>
        /// Derived classes can override this to intercept every change notification; the null check
        /// skips raising the event when nothing has subscribed.
        /// </summary>
        protected virtual void OnPropertyChanged(PropertyChangedEventArgs e)
        {
            if (this.PropertyChanged != null)
                this.PropertyChanged(this, e);
        }

        /// <summary>
        /// The setters pass literal names, so renaming a property also needs its string changed, or
        /// bindings stop updating.
        /// </summary>
        private void OnPropertyChanged(string propertyName)
        {
            this.OnPropertyChanged(new PropertyChangedEventArgs(propertyName));
        }
        #endregion
    }
}
