using System;

namespace Kies.Plugin.StoreLib.SignIn
{
    /// <summary>
    /// Raised by a sign-in provider when its sign-in state changes.
    /// </summary>
    public class SignInStateChangedEventArgs : EventArgs
    {
        public SignInStateChangedEventArgs(SignInStates state)
        {
            State = state;
        }

        public SignInStates State { get; private set; }
    }
}
