/*
 * Event argument types that each carry one change to their listeners: the user's login state, a
 * chosen category id, a newly selected phone, or whether a purchase completed. The selected-phone
 * type holds the device's id, group id, name, image address and selection status. Every value is
 * set in the constructor and exposed through readonly fields or a getter-only property. Listeners
 * of the same event can therefore read it but cannot reassign it.
 */
using System;

using Kies.Plugin.AStore.ViewModels;

namespace Kies.Plugin.AStore.Controllers
{
	public sealed class LoginStateArgs : EventArgs
	{
		public readonly AStoreUserLoginState LoginState;

		public LoginStateArgs(AStoreUserLoginState loginState)
		{
			this.LoginState = loginState;
		}
	}

	public sealed class ChangeCategoryArgs : EventArgs
	{
		private string _categoryId;

		public string CategoryId
		{
			get { return _categoryId; }
		}

		public ChangeCategoryArgs(string categoryId)
		{
			_categoryId = categoryId;
		}
	}
	public class SelectedPhoneChangedArgs : EventArgs
	{
		public readonly bool _needReload;
		public readonly string deviceId;
		public readonly string deviceGroupId;
		public readonly string deviceName;
		public readonly string deviceImgUri;
		public readonly SelectedPhoneStatus SelectType;

		/// <summary>
		/// Callers that omit needReload get true, so a selection change asks for a reload unless
		/// the six-argument form passes false.
		/// </summary>
		public SelectedPhoneChangedArgs(string strDeviceId, string strDeviceGroupId, string strDeviceName, string strDeviceImgUri, SelectedPhoneStatus selectType)
			: this(strDeviceId, strDeviceGroupId, strDeviceName, strDeviceImgUri, selectType, true)
		{
		}

		public SelectedPhoneChangedArgs(string strDeviceId, string strDeviceGroupId, string strDeviceName, string strDeviceImgUri, SelectedPhoneStatus selectType, bool needReload)
		{ 
			this.deviceId = strDeviceId;
			this.deviceGroupId = strDeviceGroupId;
			this.deviceName = strDeviceName;
			this.deviceImgUri = strDeviceImgUri;
			this.SelectType = selectType;
			this._needReload = needReload;
		}
	}

	public class PurchaseCompleteEventArgs : EventArgs
	{
		public readonly bool IsPurchaseComplete;

		public PurchaseCompleteEventArgs(bool isPurchaseComplete)
		{
			this.IsPurchaseComplete = isPurchaseComplete;
		}
	}
}
