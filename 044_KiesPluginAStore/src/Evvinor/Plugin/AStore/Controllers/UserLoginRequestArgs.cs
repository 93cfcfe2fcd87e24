/*
 * Carries login input: email id, user id, password, a reload flag, optional real-name and age
 * verification results, and follow-up job arguments. No query override exists, so these values are
 * not appended by this class.
 */
namespace Evvinor.Plugin.AStore.Controllers
{
    /// <summary>
    /// UserLogin Signin Arguments
    /// </summary>
    public class UserLoginRequestArgs : AStoreRequestArgs
    {
        //require parameter
        public readonly string userId;
        public readonly string emailId;
        public readonly string password;
        /// <summary>
        /// Fixed at construction: true unless the four-argument constructor passes false.
        /// </summary>
        public readonly bool ReloadYn;

        /// <summary>
        /// 실명/연령 인증여부
        /// </summary>
        private bool _nameAuthYn;
        public bool NameAuthYn
        {
            get { return _nameAuthYn; }
            set { _nameAuthYn = value; }
        }

        /// <summary>
        /// 실명인증된 여부에 따른 연령 정보
        /// </summary>
        private int _realAge;
        /// <summary>
        /// Stays 0, and NameAuthYn false, unless the five-argument constructor or a setter supplies
        /// them.
        /// </summary>
        public int RealAge
        {
            get { return _realAge; }
            set { _realAge = value; }
        }

        /// <summary>
        /// No constructor sets this, so it is null until assigned.
        /// </summary>
        public AStoreSignInNextJobArgs NextJobArgs { get; set; }

        /// <summary>
        /// Email id comes first and user id second, the reverse of the field order; all three are
        /// strings, so a swap still compiles.
        /// </summary>
        public UserLoginRequestArgs(string strEmailId, string strUserId, string strPassword)
        {
            this.userId = strUserId;
            this.emailId = strEmailId;
            this.password = strPassword;
            this.ReloadYn = true;
        }

        public UserLoginRequestArgs(string strEmailId, string strUserId, string strPassword, bool nameAuthYn, int realAge)
        {
            this.userId = strUserId;
            this.emailId = strEmailId;
            this.password = strPassword;
            this.NameAuthYn = nameAuthYn;
            this.RealAge = realAge;
            this.ReloadYn = true;
        }

        public UserLoginRequestArgs(string strEmailId, string strUserId, string strPassword, bool reloadYn)
        {
            this.userId = strUserId;
            this.emailId = strEmailId;
            this.password = strPassword;
            this.ReloadYn = reloadYn;
        }
    }
}
