using System.Windows;
using Kies.Plugin.AStore.Controllers.Commons;

namespace Kies.Plugin.AStore.Controllers
{	
    /// <summary>
    /// 비밀번호 변경
    /// </summary>
    public partial class MyProfileChangePasswordRequestArgs : AStoreRequestArgs 
	{
        public readonly string CurrentPW;
        public readonly string NewPW;

        public MyProfileChangePasswordRequestArgs(string currentPW, string newPW)
		{
            CurrentPW = currentPW;
            NewPW = newPW;
		}

        protected override string GenerateArgumentStrings(string args)
        {
            // newPassword is written before currentPassword, the reverse of the constructor's
            // parameter order. Both are escaped.
            string arg = string.Format("{0}&{1}={2}&{3}={4}", args, "newPassword", System.Uri.EscapeDataString(NewPW ?? string.Empty), "currentPassword", System.Uri.EscapeDataString(CurrentPW ?? string.Empty));
            return base.GenerateArgumentStrings(arg);
        }
	}
}
