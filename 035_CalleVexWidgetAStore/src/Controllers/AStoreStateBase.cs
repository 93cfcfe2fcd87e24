/*
 * Holds small state objects that share one abstract base: one for the user's login state and one
 * for the selected phone's status, each starting at NA. The nation state type carries no data of
 * its own.
 */
using System.Windows;
using System.Windows.Controls;
using System.Windows.Controls.Primitives;

using CalleVex.Widget.AStore.Models;
using static CalleVex.Widget.AStore.Models.CommonResource;

namespace CalleVex.Widget.AStore.Controllers
{
    /// <summary>
    /// The protected constructor means instances only come from the derived state classes.
    /// </summary>
    public abstract class AStoreStateBase
    {
        protected AStoreStateBase() { }
    }

    public sealed class AStoreLoginState : AStoreStateBase
    {
        public AStoreUserLoginState LoginStateIs
        {
            get { return _loginState;  }
            set { _loginState	=	value;  }
        }

        /// <summary>
        /// Starts at NA until a caller assigns a real login state through LoginStateIs.
        /// </summary>
        private AStoreUserLoginState _loginState = AStoreUserLoginState.NA;
    }

    public sealed class AStoreDeviceState : AStoreStateBase
    {
        public SelectedPhoneStatus SelectedPhoneStatusIs
        {
            get { return _selectedPhoneStatus;  }
            set { _selectedPhoneStatus	=	value;  }
        }

        private SelectedPhoneStatus _selectedPhoneStatus = SelectedPhoneStatus.NA;
    }

    public sealed class AStoreNationState : AStoreStateBase
    {
    }
}
