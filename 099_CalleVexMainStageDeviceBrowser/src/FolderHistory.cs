/*
 * Records visited folder paths with a cursor for back and forward navigation. Adding a path after
 * stepping back drops the entries ahead of the cursor, as a web browser does. The Index setter
 * raises change events for IsBackwardPossible and IsForwardPossible, so bound controls update on
 * every move. While frozen, AddHistory records nothing.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.ComponentModel;

namespace CalleVex.MainStage.DeviceBrowser
{
    class FolderHistory : INotifyPropertyChanged
    {
        private int _index;
        private List<string> _history;
        private bool _freeze;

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

        public bool IsBackwardPossible { get { return _index > 0; } }
        public bool IsForwardPossible { get { return _index < _history.Count - 1; } }

        #region Init
        /// <summary>
        /// An index of -1 marks an empty history; the first AddHistory moves it to 0.
        /// </summary>
        public FolderHistory() { _history = new List<string>(); _index = -1; }
        #endregion

        #region Public

        public string Forward()
        {
            // At the newest entry this returns "" and the index stays put; otherwise the index
            // moves through the property, so the change events fire.
            return _index < _history.Count - 1 ? _history[Index = Index + 1] : "";
        }

        public string Backward()
        {
            return _index > 0 ? _history[Index = Index - 1] : "";
        }

        public void AddHistory(string path)
        {
            if (_freeze)
                return;

           // Truncates forward entries. For example, with [A,B,C] and index 0 after two Backward
           // calls, AddHistory(D) removes B and C, then inserts D at 1, giving [A,D] with index 1.
           if(_index +1 < _history.Count)
            {
                int start = _index + 1;
                _history.RemoveRange(start, _history.Count-start);
            }
            // After any truncation, Index+1 equals Count, so this Insert always appends.
            _history.Insert(Index = Index + 1, path);
        }

        public void Freezing(bool freeze)
        {
            _freeze = freeze;
        }
        #endregion

        #region INotifyPropertyChanged 멤버

        public event PropertyChangedEventHandler PropertyChanged;
        private void RaiseEvent(string propertyName)
        {
            if (PropertyChanged != null)
                PropertyChanged(this, new PropertyChangedEventArgs(propertyName));
        }
        #endregion
    }
}
