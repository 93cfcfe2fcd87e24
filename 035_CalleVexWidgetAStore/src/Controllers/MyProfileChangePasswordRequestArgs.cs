/*
 * Carries the current and new password for a change request. Both are percent-encoded with
 * Uri.EscapeDataString, so an & or = inside a password cannot split the query, and the new
 * password pair comes first. A null password makes EscapeDataString throw ArgumentNullException.
 */
namespace CalleVex.Widget.AStore.Controllers
{
    public class MyProfileChangePasswordRequestArgs : AStoreRequestArgs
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
            var postArgs = string.Format("{0}&{1}={2}&{3}={4}",
                                         args, "newPassword", System.Uri.EscapeDataString(NewPW), "currentPassword", System.Uri.EscapeDataString(CurrentPW));
            return base.GenerateArgumentStrings(postArgs);
        }
    }
}
