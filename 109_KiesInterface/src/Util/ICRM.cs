/*
 * Declares usage-action collection. AddAction records a CRM_Category with a subCategory of any
 * type, optionally with a success flag and a string parameter. SendCRMDataToServer takes no
 * arguments, so it works only from state the manager already holds.
 */
namespace Kies.Interface.Util
{
	public enum LiveUpdateAction
	{
		PluginHostUpdateRunCount = 1,
		EachPluginUpdateRunCount = 2,
		SilentUpdateRunCount = 3
	}

	public interface ICRMManager
	{
		void SendCRMDataToServer();

		void SetDisconnectDeviceName(string devname);

		/// <summary>
		/// Adds an action.
		/// </summary>
		/// <param name="category">The category.</param>
		/// <param name="subCategory">The sub category.</param>
		bool AddAction(CRM_Category category, object subCategory);
		bool AddAction(CRM_Category category, object subCategory, bool isSuccess);
		bool AddAction(CRM_Category category, object subCategory, string actionParam, bool isSuccess);

	}
}
