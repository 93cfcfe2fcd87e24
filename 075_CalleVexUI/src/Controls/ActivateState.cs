namespace CalleVex.UI.Controls
{
    public enum ActivateState
    {
        /// <summary>
        /// Negative value used before login; 0 means success, 1 and 2 are failure states.
        /// </summary>
        Before_login = -1,                      // 로그인 전
        Full_Register_device = 0,               // fully registered 단말, success
        Not_Register_device = 1,                // not registered 단말, fail
        Not_Support_subscription = 2,           // support subscription 이 아닌 단말, fail
        /// <summary>
        /// The only code above 2.
        /// </summary>
        Activate_device = 3
    }
}
