/*
 * Holds one playlist's id and title, which are fixed at construction, plus a checked flag that
 * MTPSyncWindow toggles. Setting IsChecked raises PropertyChanged, so bindings on it update
 * without rebinding the list.
 */
using System.ComponentModel;

namespace CalleVex.Widget.EasyStart.MTPSync
{
    public class PlayListItem : INotifyPropertyChanged
    {
        public int Id { get; private set; }
        public string Name { get; private set; }

        private bool _isChecked;
        public bool IsChecked
        {
            get
            {
                return _isChecked;
            }
            set
            {
                // The event is raised even when the value does not change.
                _isChecked = value;
                OnPropertyChanged("IsChecked");
            }
        }

        public PlayListItem(int id, string name)
        {
            Id = id;
            Name = name;
        }

        public event PropertyChangedEventHandler PropertyChanged;

        protected void OnPropertyChanged(string name)
        {
            // Copying the handler to a local keeps an unsubscribe between the null check and the
            // call from causing a null invocation.
            PropertyChangedEventHandler handler = PropertyChanged;
            if (handler != null)
            {
                handler(this, new PropertyChangedEventArgs(name));
            }
        }

    }
}
