/*
 * Arguments handed to store popups: card-payment setup, sign-in through another channel, sign-up,
 * and install or web download progress. Types built on AStoreUrlArgs pass their address to that
 * base constructor before storing their own fields. The rest derive from AStorePopupArgs, which is
 * declared here as an empty abstract partial class.
 */
using System;

using Kies.Interface.Device;
using Kies.Plugin.AStore.Controllers.Commons;
using Kies.Plugin.AStore.Models;
using Kies.Plugin.AStore.ViewModels;

namespace Kies.Plugin.AStore.Controllers
{
	public abstract partial class AStorePopupArgs
	{
	}

	public sealed class AStoreCreditCardSettingProcessArgs : AStorePopupArgs
	{
		#region Fields (4) 


		/// <summary>
		/// Each callback takes an int, named requestId in the constructor's inline notes;
		/// itemReqeustID holds the id given to the constructor.
		/// </summary>
		public readonly string PGUri;
		public readonly int itemReqeustID;
		public readonly Action<int> SuccessCallback;
		public readonly Action<int> CancelCallback;


		#endregion Fields 

		#region Constructors (1) 

		public AStoreCreditCardSettingProcessArgs(string pgUri, int requestID, Action<int/* requestId */> successCallback, Action<int /* requestId */> cancelCallback)
		{
			this.PGUri = pgUri;
			this.itemReqeustID = requestID;
			this.SuccessCallback = successCallback;
			this.CancelCallback = cancelCallback;
		}


		#endregion Constructors 
	}

	public sealed class AStoreOtherChannelArgs : AStoreUrlArgs
	{
		#region Fields (9) 


		public readonly AStoreOtherChannel ChannelType;
		public readonly string EmailID;
		public readonly string UserID;
		public readonly string Password;
		public readonly string FirstName;
		public readonly string LastName;
		public readonly string BirthDate;
		public readonly bool NameAuthYn;
		public readonly int RealAge;


		#endregion Fields 

		#region Constructors (1) 

		/// <summary>
		/// url goes to the AStoreUrlArgs constructor; the remaining nine values, including the
		/// password and birth date, are stored unchanged and unchecked as public readonly fields.
		/// </summary>
		public AStoreOtherChannelArgs(string url, AStoreOtherChannel channelType, string emailID, string userID, string password, string firstName, string lastName, string birthDate, bool nameAuthYn, int realAge)
			: base(url)
		{
			this.ChannelType = channelType;
			this.EmailID = emailID;
			this.UserID = userID;
			this.Password = password;
			this.FirstName = firstName;
			this.LastName = lastName;
			this.BirthDate = birthDate;
			this.NameAuthYn = nameAuthYn;
			this.RealAge = realAge;
		}


		#endregion Constructors 
	}

	public sealed class AStoreSignUpPopupArgs : AStoreUrlArgs
	{
		#region Fields (2) 


		public readonly string Email;
		public readonly string PW;


		#endregion Fields 

		#region Constructors (1) 

		/// <summary>
		/// Mind the parameter order: email and password come first, while the address handed to the
		/// base comes last.
		/// </summary>
		public AStoreSignUpPopupArgs(string email, string pw, string pgUrl)
			: base(pgUrl)
		{
			this.Email = email;
			this.PW = pw;
		}


		#endregion Constructors 
	}

	public sealed class AStoreProgressPopupArgs : AStorePopupArgs
	{
		#region Fields (1) 


		public readonly string ProductName;


		#endregion Fields 

		#region Constructors (1) 

		public AStoreProgressPopupArgs(string productName)
		{
			this.ProductName = productName;
		}


		#endregion Constructors 
	}

	public sealed class AStoreWebDownloadProgressPopupArgs : AStorePopupArgs
	{
		#region Fields (2) 


		public readonly DownloadStatusItem Item;
		public readonly string DownUri;


		#endregion Fields 

		#region Constructors (1) 

		/// <summary>
		/// Pairs the download's status item with the address it is fetched from; both are stored as
		/// given.
		/// </summary>
		public AStoreWebDownloadProgressPopupArgs(DownloadStatusItem item, string downUri)
		{
			this.Item = item;
			this.DownUri = downUri;
		}


		#endregion Constructors 
	}
}
