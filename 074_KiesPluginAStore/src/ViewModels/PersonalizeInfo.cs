/*
 * Five personal info kinds numbered zero to four, with PersonalProfile as zero and the default.
 */
namespace Kies.Plugin.AStore.ViewModels
{
	public enum PersonalizeInfo
	{
		PersonalProfile = 0,
		PurchaseHistoryList,
		WishList,
		MyCouponList,
		QnAList,
	}
}
