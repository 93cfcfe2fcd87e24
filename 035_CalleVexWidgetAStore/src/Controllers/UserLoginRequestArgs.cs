/*
 * Holds login credentials, a reload flag and the job to run after sign-in. The class does not
 * override the argument string, so it writes no credential pairs itself. The two-argument
 * constructor sets ReloadYn to true.
 */
namespace CalleVex.Widget.AStore.Controllers
{
    public class UserLoginRequestArgs : AStoreRequestArgs
    {
        public AStoreSignInNextJobArgs NextJobArgs { get; set; }

        public readonly string Id;
        public readonly string password;
        public readonly bool ReloadYn;

        public UserLoginRequestArgs(string strId, string strPassword)
        {
            Id = strId;
            password = strPassword;
            ReloadYn = true;
        }

        public UserLoginRequestArgs(string strId, string strPassword, bool reloadYn)
        {
            Id = strId;
            password = strPassword;
            ReloadYn = reloadYn;
        }
    }
}
