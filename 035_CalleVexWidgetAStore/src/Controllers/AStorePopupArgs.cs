/*
 * Defines the argument objects passed to store popups and the event args for web download
 * progress. AStorePopupArgs is the common abstract base. The URL, credit card, purchase, progress
 * and web download argument classes derive from it, and two sealed classes extend the URL one with
 * sign-up or other-channel account data. Every field is readonly and set in a constructor; only
 * MemberProfileVM can be assigned later. The event arg classes derive from EventArgs. The popup
 * base event args carry which popup is meant, and the progress event args repeat the four web
 * download popup values.
 */
using System;
using CalleVex.Widget.AStore.Controllers.Engines;
using CalleVex.Widget.AStore.Models;
using System.Xml.Linq;
using CalleVex.Widget.AStore.ViewModels;


namespace CalleVex.Widget.AStore.Controllers
{
    public abstract class AStorePopupArgs: AStoreManagedArgs
    {
        /// <summary>
        /// The constructor is protected, so only derived classes create instances.
        /// </summary>
        protected AStorePopupArgs() { }
    }

    public class AStoreUrlArgs : AStorePopupArgs
    {
        public readonly string Url;

        /// <summary>
        /// Can be assigned after construction, unlike Url.
        /// </summary>
        public PersonalProfileViewModel MemberProfileVM { get; set; }

        public AStoreUrlArgs(string url)
        {
            this.Url = url;
        }
    }

    public sealed class AStoreCreditCardSettingProcessArgs : AStorePopupArgs
    {
        public readonly string PGUri;
        public readonly string ItemKey;
        public readonly Action<string> SuccessCallback;
        public readonly Action CancelCallback;

        /// <summary>
        /// Both callbacks are stored as given and are not checked for null here.
        /// </summary>
        public AStoreCreditCardSettingProcessArgs(string pgUri, string itemKey, Action<string> successCallback, Action cancelCallback)
        {
            this.PGUri = pgUri;
            this.ItemKey = itemKey;
            this.SuccessCallback = successCallback;
            this.CancelCallback = cancelCallback;
        }
    }

    /// <summary>
    /// Adds a channel type and account details for another channel on top of the URL.
    /// </summary>
    public sealed class AStoreOtherChannelArgs : AStoreUrlArgs
    {
        public readonly AStoreOtherChannel ChannelType;
        public readonly string EmailID;
        public readonly string UserID;
        public readonly string Password;
        public readonly string FirstName;
        public readonly string LastName;
        public readonly string BirthDate;

        /// <summary>
        /// UserID and Password are not assigned here and stay null, while the other four text
        /// fields become empty strings.
        /// </summary>
        public AStoreOtherChannelArgs(string url, AStoreOtherChannel channelType)
            : base(url)
        {
            ChannelType = channelType;
            EmailID = FirstName = LastName = BirthDate = string.Empty;
        }

        public AStoreOtherChannelArgs(string url, AStoreOtherChannel channelType,
            string emailID, string userID, string password, string firstName, string lastName, string birthDate)
            : base(url)
        {
            ChannelType = channelType;
            EmailID = emailID;
            UserID = userID;
            Password = password;
            FirstName = firstName;
            LastName = lastName;
            BirthDate = birthDate;
        }
    }

    public sealed class AStoreSignUpPopupArgs : AStoreUrlArgs
    {
        public readonly string Email;
        public readonly string PW;

        /// <summary>
        /// The third parameter is forwarded to the base as its Url.
        /// </summary>
        public AStoreSignUpPopupArgs(string email, string pw, string pgUrl)
            : base(pgUrl)
        {
            Email = email;
            PW = pw;
        }
    }

    /// <summary>
    /// Carries the buy URI and item key for a purchase popup. Both are fixed at construction.
    /// </summary>
    public sealed class AStorePurchaseNPaymentArgs : AStorePopupArgs
    {
        public readonly string BuyUri;
        public readonly string ItemKey;

        public AStorePurchaseNPaymentArgs(string buyUri, string itemKey)
        {
            this.BuyUri = buyUri;
            this.ItemKey = itemKey;
        }
    }

    public sealed class AStoreProgressPopupArgs : AStorePopupArgs
    {
        public readonly string ProductName;

        public AStoreProgressPopupArgs(string productName)
        {
            this.ProductName = productName;
        }
    }

    public sealed class AStoreWebDownloadProgressPopupArgs : AStorePopupArgs
    {
        public readonly XDocument XDocDownload;
        public readonly DownloadStatusItem Item;
        public readonly string DownUri;
        public readonly Action<SideLoadingJob> Callback;

        public AStoreWebDownloadProgressPopupArgs(XDocument xDocDownload, DownloadStatusItem item, string downUri, Action<SideLoadingJob> callback)
        {
            this.XDocDownload = xDocDownload;
            this.Item = item;
            this.DownUri = downUri;
            this.Callback = callback;
        }
    }

    /// <summary>
    /// This is not a popup argument. It derives from EventArgs and pairs an int progress value with
    /// a download status.
    /// </summary>
    public class AStoreWebDownloadEventArgs : EventArgs
    {
        /// <summary>
        /// Passed through as given; no range is enforced here.
        /// </summary>
        public readonly int Progress;
        public readonly AStoreWebDownloadStatus Status;

        public AStoreWebDownloadEventArgs(int progress, AStoreWebDownloadStatus status)
        {
            Progress = progress;
            Status = status;
        }
    }

    public class AStorePopupBaseEventArgs : EventArgs
    {
        public readonly AStorePopupIs PopupIs;

        public AStorePopupBaseEventArgs(AStorePopupIs popupIs)
        {
            this.PopupIs = popupIs;
        }
    }

    /// <summary>
    /// Holds the same four values as AStoreWebDownloadProgressPopupArgs, plus the popup kind from
    /// the base, so one can be filled field by field from the other.
    /// </summary>
    public class AStoreWebDownProgressPopupEventArgs : AStorePopupBaseEventArgs
    {
        public readonly XDocument XDocDownload;
        public readonly DownloadStatusItem Item;
        public readonly string DownUri;
        public readonly Action<SideLoadingJob> Callback;

        public AStoreWebDownProgressPopupEventArgs(AStorePopupIs popupIs, XDocument xDocDownload, DownloadStatusItem item, string downUri, Action<SideLoadingJob> callback)
            : base(popupIs)
        {
            this.XDocDownload = xDocDownload;
            this.Item = item;
            this.DownUri = downUri;
            this.Callback = callback;
        }
    }
}
