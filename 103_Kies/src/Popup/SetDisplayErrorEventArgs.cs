/*
 * Event data that carries one BTPairMode value in a public, writable field.
 */
using System;
using Kies.Locale.Resources;
using Kies.MainFrame;
using Kies.MVVM;
using Kies.UI.Dialogs;

namespace Kies.Popup
{
    public class SetDisplayErrorEventArgs : EventArgs
    {
        public BTPairMode PairMode;
    }
    
}
