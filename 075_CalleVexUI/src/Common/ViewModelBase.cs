using System;
using System.ComponentModel;

namespace CalleVex.UI.Common
{
    /// <summary>
    /// Base of the view models of the CalleVex line: raises PropertyChanged by name and gives
    /// derived classes one place for their cleanup. Dispose calls Dispose(true), which calls OnDispose.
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

        public void Dispose()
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
