/*
 * Four list setting states numbered zero to three, where None is zero and therefore the default
 * value.
 */
namespace Kies.Plugin.AStore.ViewModels
{
	public enum ListSettingControlStatus
	{
		None = 0,
		CategoryChanged,
		OptionCodeChanged,
		SortByCodeChanged,
	}
}
