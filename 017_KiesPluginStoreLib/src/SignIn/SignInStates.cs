namespace Kies.Plugin.StoreLib.SignIn
{
    public enum SignInStates
    {
        /// <summary>
        /// SignIn
        /// </summary>
        SignInState = 0,
        /// <summary>
        /// Sign out
        /// </summary>
        SignOutState = 1,
        /// <summary>
        /// Sign in failed
        /// </summary>
        SignInFail = 2,
        /// <summary>
        /// Sign out failed
        /// </summary>
        SignOutFail = 3,
        /// <summary>
        /// Invalid user
        /// </summary>
        NoUser = 4,
        /// <summary>
        /// sign in or out is processing
        /// </summary>
        SignProgress = 5,

        /// <summary>
        /// The values are explicit and consecutive from 0. Keep existing numbers unchanged when
        /// adding states.
        /// </summary>
        NetworkError = 6,
        /// <summary>
        /// These codes are used as they stand.
        /// </summary>
        S01 = 7,
        S02 = 8,
        S03 = 9,
        S04 = 10,
        Migration = 11,
    }
}
