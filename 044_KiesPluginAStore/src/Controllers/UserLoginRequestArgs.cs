/*
 * Carries a sign-in's credentials and follow-up options: an email id, a user id and a password,
 * whether to reload afterwards, real-name check results, and a job to run after login.
 */
using System.Windows;
using Kies.Plugin.AStore.Controllers.Commons;

namespace Kies.Plugin.AStore.Controllers
{
    /// <summary>
    /// 회원추가구성품
    /// </summary>
    public partial class UserLoginRequestArgs : AStoreRequestArgs
    {
        public readonly string userId;
        public readonly string emailId;
        public readonly string password;
        public readonly bool ReloadYn;

        private bool _nameAuthYn;

        /// <summary>
        /// 실명인증여부
        /// </summary>
        public bool NameAuthYn
        {
            get { return _nameAuthYn; }
            set { _nameAuthYn = value; }
        }

        private int _realAge;

        /// <summary>
        /// 실명인증시 나이
        /// </summary>
        public int RealAge
        {
            get { return _realAge; }
            set { _realAge = value; }
        }

        /// <summary>
        /// 로그인 후 수행할 작업
        /// </summary>
        public AStoreSignInNextJobArgs NextJobArgs { get; set; }

        /// <summary>
        /// The parameter order puts the email id before the user id, the reverse of the field
        /// declarations.
        /// </summary>
        public UserLoginRequestArgs(string strEmailId, string strUserId, string strPassword)
        {
            this.userId = strUserId;
            this.emailId = strEmailId;
            this.password = strPassword;
            // ReloadYn is true in this constructor and the next; only the four-argument one lets
            // the caller set it.
            ReloadYn = true;
        }

        /// <summary>
        /// create the instance
        /// </summary>
        public UserLoginRequestArgs(string strEmailId, string strUserId, string strPassword, bool nameAuthYn, int realAge)
        {
            // NameAuthYn and RealAge are set only by this constructor. Otherwise they keep false
            // and 0 unless assigned through the setters.
            this.userId = strUserId;
            this.emailId = strEmailId;
            this.password = strPassword;
            this.NameAuthYn = nameAuthYn;
            this.RealAge = realAge;
            ReloadYn = true;
        }

        /// <summary>
        /// create the instance
        /// </summary>
        /// <param name="reloadYn">redirect 하지 않는다</param>
        public UserLoginRequestArgs(string strEmailId, string strUserId, string strPassword, bool reloadYn)
        {
            // No real-name values are taken here, so NameAuthYn and RealAge start as false and 0.
            this.userId = strUserId;
            this.emailId = strEmailId;
            this.password = strPassword;
            this.ReloadYn = reloadYn;
        }
    }
}
