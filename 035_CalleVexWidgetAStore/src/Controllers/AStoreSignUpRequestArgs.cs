/*
 * Sign-up request arguments with no fields and no override, so its behaviour comes entirely from
 * the base.
 */
namespace CalleVex.Widget.AStore.Controllers
{
    public class AStoreSignUpRequestArgs : AStoreRequestArgs
    {
        public AStoreSignUpRequestArgs()
        {
        }
    }
}
