using System;
using System.Windows;
using Kies.MVVM;

namespace Kies.UI.Dialogs
{
    /// <summary>
    /// Data of the notify pop-up: its text and caption, and the action a click on the text runs
    /// before the pop-up closes.
    /// </summary>
    public class KiesNotifyBoxVM : ViewModelBase
    {
        private string _Message = "";
        public string Message
        {
            get { return this._Message; }
            set
            {
                if (this._Message != value)
                {
                    this._Message = value;
                    OnPropertyChanged("Message");
                }
            }
        }

        private string _Caption = "";
        public string Caption
        {
            get { return this._Caption; }
            set
            {
                if (this._Caption != value)
                {
                    this._Caption = value;
                    OnPropertyChanged("Caption");
                }
            }
        }

        public Action RunAction { get; set; }

        public void CloseButtonCommand_Execute(object sender)
        {
            Window window = sender as Window;
            if (window != null)
            {
                window.Close();
            }
        }
    }
}
