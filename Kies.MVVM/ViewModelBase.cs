using System;
using System.ComponentModel;

namespace Kies.MVVM
{
    /// <summary>
    /// Base of the view models: raises PropertyChanged by name and gives derived classes one place
    /// for their cleanup. Dispose calls Dispose(true), which calls OnDispose.
    /// </summary>
    public abstract class ViewModelBase : INotifyPropertyChanged, IDisposable
    {
        public virtual string DisplayName { get; set; }

        public event PropertyChangedEventHandler PropertyChanged;

        public virtual void OnPropertyChanged(string propertyName)
        {
            PropertyChangedEventHandler handler = this.PropertyChanged;
            if (handler != null)
            {
                handler(this, new PropertyChangedEventArgs(propertyName));
            }
        }

        /// <summary>
        /// Raises each name in the given order.
        /// </summary>
        public virtual void OnPropertyChanged(params string[] propertyNames)
        {
            foreach (string name in propertyNames)
            {
                OnPropertyChanged(name);
            }
        }

        /// <summary>
        /// Tells the views that every property may have changed (an empty name stands for all).
        /// </summary>
        public virtual void RefreshAllProperties()
        {
            OnPropertyChanged(string.Empty);
        }

        public virtual void Dispose()
        {
            Dispose(true);
            GC.SuppressFinalize(this);
        }

        protected virtual void Dispose(bool isDisposing)
        {
            if (isDisposing)
            {
                OnDispose();
            }
        }

        /// <summary>
        /// Override to release what the view model holds.
        /// </summary>
        protected virtual void OnDispose()
        {
        }
    }
}
