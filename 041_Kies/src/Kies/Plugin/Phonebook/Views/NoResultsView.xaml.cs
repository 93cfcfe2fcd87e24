using System;
using System.ComponentModel;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Ink;
using System.Windows.Media.Animation;

namespace Kies.Plugin.Phonebook.Views
{
    public partial class NoResultsView : UserControl, INotifyPropertyChanged
    {
        public NoResultsView()
        {
            InitializeComponent();
        }

        #region DP
        public static readonly DependencyProperty SearchTextProperty = DependencyProperty.Register("SearchText", typeof(string), typeof(NoResultsView), new FrameworkPropertyMetadata(""));
        /// <summary>
        /// SetValue followed by a "Message" notification happens only through this setter; a
        /// binding or a direct SetValue on SearchTextProperty skips the notification.
        /// </summary>
        public string SearchText
        {
            get { return (string)GetValue(SearchTextProperty); }
            set 
            { 
                SetValue(SearchTextProperty, value);
                this.OnPropertyChanged("Message");
            }
        }
        #endregion

        /// <summary>
        /// Checks whether this object has a public property
        /// with the specified name. Calls to this method are
        /// compiled only in a Debug build.
        /// </summary>
        [System.Diagnostics.Conditional("DEBUG")]
        [System.Diagnostics.DebuggerStepThrough]
        public void VerifyPropertyName(string propertyName)
        {
            // Verify that the property name matches a real,  
            // public, instance property on this object.
            if (TypeDescriptor.GetProperties(this)[propertyName] == null)
            {
                string msg = "Invalid property name: " + propertyName;

                // ThrowOnInvalidPropertyName has a private setter and nothing here sets it, so it
                // stays false and an unknown name builds the message without throwing.
                if (this.ThrowOnInvalidPropertyName)
                    throw new Exception(msg);
            }
        }

        /// <summary>
        /// Returns whether an exception is thrown when an invalid
        /// property name is passed to the VerifyPropertyName method.
        /// The default value is false.
        /// </summary>
        protected virtual bool ThrowOnInvalidPropertyName { get; private set; }

        #region INotifyPropertyChanged Members

        public event PropertyChangedEventHandler PropertyChanged;

        public virtual void OnPropertyChanged(string propertyName)
        {
            PropertyChangedEventHandler handler = this.PropertyChanged;
            if (handler != null)
            {
                var e = new PropertyChangedEventArgs(propertyName);
                handler(this, e);
            }
        }

        /// <summary>
        /// Raises one notification for each name, in the order given.
        /// </summary>
        public virtual void OnPropertyChanged(params string[] propertyNames)
        {
            foreach (string propertyName in propertyNames)
                OnPropertyChanged(propertyName);
        }
        #endregion
    }
}
