/*
 * Keeps a back/forward list of visited paths with a cursor into it. AddHistory drops every entry
 * after the cursor, then inserts the new path after it. Backward and Forward move the cursor and
 * return the path there, or null at either end. Each cursor move goes through Index, which raises
 * change notifications for IsBackwardPossible and IsForwardPossible for bindings. While
 * Freezing(true) is in effect, AddHistory ignores paths, so paths reached in that state are not
 * recorded.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Linq;

namespace CalleVex.MainStage.DiskBrowser
{
    class FolderHistory : INotifyPropertyChanged
    {
        public event PropertyChangedEventHandler PropertyChanged;
        private readonly List<String> _history;
        private Boolean _freeze;
        private int _index;
        private int Index
        {
            get
            {
                return _index;
            }
            set
            {
                _index = value;
                RaiseEvent("IsBackwardPossible");
                RaiseEvent("IsForwardPossible");
            }
        }
        public Boolean IsBackwardPossible
        {
            get
            {
                return _index > 0;
            }
        }
        public Boolean IsForwardPossible
        {
            get
            {
                return _index < _history.Count - 1;
            }
        }
        public FolderHistory()
        {
            _history = new List<String>();
            // -1 marks an empty history; the first AddHistory moves it to 0.
            _index = -1;
        }
        private void RaiseEvent(String propertyName)
        {
            if (PropertyChanged != null) 
            { 
                PropertyChanged(this, new PropertyChangedEventArgs(propertyName)); 
            }
        }
        public String Forward()
        {
            if(_index < _history.Count -1) 
            { 
                return _history[++Index]; 
            }
            return null;
        }
        public String Backward()
        {
            if (_index > 0) 
            { 
                return _history[--Index]; 
            }
            return null;
        }
        public void AddHistory(String treepath)
        {
            if (_freeze)
            {
                return;
            }
            if (_index+1 < _history.Count)
            {
                int Purge = _index + 1 ;
                // Example: with three entries and the cursor moved back to 0, adding a path
                // removes entries 1 and 2, then inserts the new path at index 1.
                _history.RemoveRange(Purge, _history.Count - Purge);
            }
            _history.Insert(++Index, treepath);
        }
        public void Freezing(Boolean freeze)
        {
            _freeze = freeze;
        }
    }
}
