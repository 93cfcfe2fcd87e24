/*
 * Holds the signed-in user's account fields, login state, expiry date string and the list of
 * device strings.
 */
using Kies.Plugin.StoreLib.Models;

namespace Kies.Plugin.StoreLib.SignIn
{
    public class User : IContentsStoreModel
    {
        public string UserID { get; set; }
        public string Password { get; set; }
        public string NickName { get; set; }
        public string Email { get; set; }
        public bool IsLogin { get; set; }
        public string PeriodExpireDate { get; set; }
        public string[] DeviceList { get; set; }
    }
}
