/*
 * Login outcomes: Success is 0, then Fail_Network and Fail_IDPW.
 */
namespace CalleVex.UI.Events {
    public enum TowebLoginResult {
        Success = 0,
        Fail_Network,
        Fail_IDPW,
    }
}
