/*
 * Keys store plug-ins by StoreType: register, find, deregister, message and availability check all
 * take the type.
 */
using Kies.Interface.Framework;

namespace Kies.Interface.StoreService
{
	public enum StoreType
	{
		/// <summary>
		/// App shares its value, 0, with the AStore alias, so both names refer to one store key.
		/// </summary>
		App,
		Music,
		Photo,
		Video,
		EBook,
		// Name that the AStore plug-in (044) registers its application store under.
		AStore = App,
	}

	public interface IStoreManager
	{
		IPlugin FindStorePlugin(StoreType storeType);
		bool RegisterStorePlugin(StoreType storeType, IPlugin plugin);
		bool DeRegisterStorePlugin(StoreType storeType);

		bool SendMessageToStorePlugin(StoreType storeType, object param);

		bool IsStoreAvailable(StoreType storeType);
	}
}
