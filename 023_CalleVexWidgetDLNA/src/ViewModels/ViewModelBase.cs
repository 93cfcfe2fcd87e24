/*
 * Base view model providing change notification and a disposal hook. OnPropertyChanged raises
 * PropertyChanged with the given name and does nothing when there are no subscribers. Dispose only
 * forwards to OnDispose, which derived classes may override.
 */
using System;
using System.ComponentModel;
using System.Diagnostics;

using Microsoft.Win32;

namespace CalleVex.Widget.DLNA.ViewModels
{
    public abstract class ViewModelBase : INotifyPropertyChanged, IDisposable
    {
        protected ViewModelBase()
        {
        }
        #region Direct Properties
        #region DisplayName
        public virtual string DisplayName { get; protected set; }
        #endregion
        #endregion

        #region Support Functions

        /// <summary>
        /// Calls to this method are compiled only when DEBUG is defined. It looks the name up with
        /// TypeDescriptor and throws only if ThrowOnInvalidPropertyName is true; that property has
        /// a private setter and so stays false unless a derived class overrides it.
        /// </summary>
        [Conditional("DEBUG"), DebuggerStepThrough]
        public void VerifyPropertyName(string propertyName)
        {
            // Verify that the property name matches a real,  
            // public, instance property on this object. 

            if (TypeDescriptor.GetProperties(this)[propertyName] == null)
            {
                string msg = "Invalid property name: " + propertyName;

                if (this.ThrowOnInvalidPropertyName)
                    throw new Exception(msg);
            }
        }

        #endregion
        #region Data Members
        protected virtual bool ThrowOnInvalidPropertyName { get; private set; }
        #endregion

        #region INotifyPropertyChanged Members
        public event PropertyChangedEventHandler PropertyChanged;

        protected virtual void OnPropertyChanged(string propertyName)
        {
            if (PropertyChanged != null)
            {
                PropertyChangedEventArgs e = new PropertyChangedEventArgs(propertyName);
                PropertyChanged(this, e);
            }
        }

        #endregion
        #region IDisposable Members

        public void Dispose()
        {
            OnDispose();
        }

        /// <summary>
        /// Invoked when this object is being removed from the application
        /// and will be subject to garbage collection.
        /// </summary>
        protected virtual void OnDispose()
        {
        }
        #endregion
    }
}
