/*
 * Nine choice kinds numbered zero to eight, where None is zero and the default value.
 */
namespace Kies.Plugin.AStore.Views.Controls
{
	public enum ChoiseData
	{
		None = 0,
		Year,
		Month,
		Day,
		National,
		Phone,
		Card,
		YearOfCard,
		MonthOfCard,
	}
}
