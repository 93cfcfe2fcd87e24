/*
 * Defines the EventArgs subclasses that carry one payload each between the store's controllers and
 * views. The payloads are a page view model to navigate to, a tab, a login state, a category id,
 * selected phone details, a numeric result code, a completion flag, and loaded description,
 * screenshot, comment list and event models. Each payload is assigned once in a constructor and
 * exposed only through a readonly field or a getter, so a handler cannot replace what later
 * handlers of the same event receive.
 */
namespace CalleVex.Widget.AStore.Controllers
{
    using System;

    // Event arguemnt for changing a page
    public class NavigatingPageArgs : EventArgs
    {
        /// <summary>
        /// Readonly, so the target view model is fixed at construction. No null check is done, so a
        /// null argument is stored as is.
        /// </summary>
        public readonly ViewModels.PageViewModelBase PageViewModel;
        public NavigatingPageArgs(ViewModels.PageViewModelBase pageViewModel)
        {
            this.PageViewModel = pageViewModel;
        }
    }
    
    // Event arguemnt for changing a specific tab
    public class ChangingTabArgs : EventArgs
    {
        public readonly TabTypes CurrentTabType;
        public ChangingTabArgs(TabTypes tabType)
        {
            this.CurrentTabType = tabType;
        }
    }

    // Event arguemnt for changing a user's login state
    public sealed class LoginStateArgs : EventArgs
    {
        public readonly AStoreUserLoginState LoginState;
        public LoginStateArgs(AStoreUserLoginState loginState)
        {
            this.LoginState = loginState;
        }
    }

    // Event arguemnt for changing a category state
    public sealed class ChangeCategoryArgs : EventArgs
    {
        private string _categoryId;
        public string CategoryId { get { return _categoryId; } }

        public ChangeCategoryArgs(string categoryId)
        {
            // Kept in a private field behind a getter-only property, so the id cannot be replaced
            // after construction. Null or empty ids are passed through without validation.
            this._categoryId = categoryId;
        }
    }

    // event argument for selected phone information change!
    public class SelectedPhoneChangedArgs : EventArgs
    {
        /// <summary>
        /// The true initializer is always overwritten, because both constructors end in the
        /// six-argument one, which assigns needReload.
        /// </summary>
        public readonly bool _needReload = true;

        public readonly string deviceId;
        public readonly string deviceGroupId;
        public readonly string deviceName;
        public readonly string deviceImgUri;
        public readonly SelectedPhoneStatus SelectType;

        /// <summary>
        /// Chains to the six-argument constructor with needReload set to true, so callers that omit
        /// the flag ask for a reload.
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

    public class ChangePasswordEventArgs : EventArgs
    {

        /// <summary>
        /// Holds the result code exactly as passed in; this class gives no meaning to any value.
        /// </summary>
        public readonly int ResultCode;

        public ChangePasswordEventArgs(int resultCode)
        {
            this.ResultCode = resultCode;
        }
    }

    // event argument for Comment Complete!
    public class ProcessCompleteEventArgs : EventArgs
    {
        public readonly bool IsComplete;

        public ProcessCompleteEventArgs(bool isComplete)
        {
            this.IsComplete = isComplete;
        }
    }

    // event argument for Description Complete!
    public class DescriptionCompleteEventArgs : EventArgs
    {
        public readonly string Description;

        public DescriptionCompleteEventArgs(string desc)
        {
            this.Description = desc;
        }
    }

    // event argument for Screen Shot Complete!
    public class ScreenShotCompleteEventArgs : EventArgs
    {
        public readonly Models.ScreenShot Sshot;

        public ScreenShotCompleteEventArgs(Models.ScreenShot sshot)
        {
            this.Sshot = sshot;
        }
    }

    // event argument for Comment List Complete!
    public class CommentListCompleteEventArgs : EventArgs
    {
        public readonly Models.CommentList List;

        public CommentListCompleteEventArgs(Models.CommentList list)
        {
            this.List = list;
        }
    }

    // event argument for My Event Complete!
    public class EventCompleteEventArgs : EventArgs
    {
        public readonly Models.ProductEvent MyEvent;

        public EventCompleteEventArgs(Models.ProductEvent myEvent)
        {
            this.MyEvent = myEvent;
        }
    }
}
