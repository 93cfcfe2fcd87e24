/*
 * View-model classes and WPF value converters for a backup progress popup. BackupItem carries an
 * overall progress value and string, plus a list of BackupContent entries. Each BackupContent
 * carries one content type, a BackupState and flags for checking, visibility and mandatory backup.
 * Setting ProgressValue also updates ProgressBarIsIndeterminate, and setting BnrState also updates
 * ProGressAniMation, so the derived flag always follows its source. The IValueConverter classes
 * turn a bool or a BackupState into a Visibility or a localized string for bindings, each showing
 * a different subset of states.
 */
using Kies.MVVM;
using Kies.Interface.Device;
using System;
using System.Collections.ObjectModel;
using System.Windows;
using System.Windows.Data;
using Kies.Locale.Resources;

namespace Kies.Plugin.DeviceHost.Popup
{
    public class BackupItem : ViewModelBase
    {
        /// <summary>
        /// Starts true, so a bar with no progress yet matches the ProgressValue rule that zero
        /// means indeterminate.
        /// </summary>
        bool _ProgressBarIsIndeterminate = true;
        /// <summary>
        /// The setter raises a notification on every assignment, even when the value is unchanged,
        /// and ProgressValue assigns it on each update.
        /// </summary>
        public bool ProgressBarIsIndeterminate
        {
            set
            {
                _ProgressBarIsIndeterminate = value;
                OnPropertyChanged("ProgressBarIsIndeterminate");
            }
            get
            {
                return _ProgressBarIsIndeterminate;
            }
        }
        int progressValue;
        public int ProgressValue
        {
            get
            {
                return progressValue;
            }
            set
            {
                progressValue = value;
                // Zero means no progress has been reported, so the bar becomes indeterminate; any
                // other value, such as 35 or even -1, makes it determinate. The flag is updated
                // before the ProgressValue notification, so a listener reading both sees a
                // matching pair.
                if ((int)progressValue == 0)
                    ProgressBarIsIndeterminate = true;
                else
                    ProgressBarIsIndeterminate = false;
                OnPropertyChanged("ProgressValue");
            }
        }

        string progressString;
        public string ProgressString
        {
            get
            {
                return progressString;
            }
            set
            {
                progressString = value;
                OnPropertyChanged("ProgressString");
            }
        }

        ObservableCollection<BackupContent> backupContentList;
        public ObservableCollection<BackupContent> BackupContentList
        {
            get
            {
                return backupContentList;
            }
            set
            {
                // Only replacing the whole collection is reported here; additions and removals
                // inside it are reported by the ObservableCollection itself.
                backupContentList = value;
                OnPropertyChanged("BackupContentList");
            }
        }

        /// <summary>
        /// Assigns the field directly, so no BackupContentList notification is raised. The caller's
        /// collection is kept by reference, so later changes the caller makes to it show up here.
        /// </summary>
        public BackupItem(ObservableCollection<BackupContent> ObsbackupContentList)
        {
            backupContentList = ObsbackupContentList;
        }
    }

    /// <summary>
    /// One backup entry in the list: its content type, its current BackupState and the flags the
    /// view binds to.
    /// </summary>
    public class BackupContent : ViewModelBase
    {
        /// <summary>
        /// Both flags start true, so a new entry counts as having data and as selected.
        /// </summary>
        bool isDataExist = true;
        bool isChecked = true;

        /// <summary>
        /// Hidden by default; IsVisible is derived from this field.
        /// </summary>
        bool isVisibleItem = false;
        /// <summary>
        /// Each constructor fills only one of these two type fields, and the other keeps its
        /// default value.
        /// </summary>
        BackupRestoreItem bnrContentType;
        BackupRestoreWMItem bnrContentWMType;

        BackupState bnrState = BackupState.None;
        string stateString;

        /// <summary>
        /// Tracks whether BnrState is Transfer; the BnrState setter keeps it in step.
        /// </summary>
        bool _bProGressAniMation = false;
        public bool ProGressAniMation
        {
            get
            {
                return this._bProGressAniMation;
            }
            set
            {
                // The equality check means that assigning the same value again raises nothing.
                if (_bProGressAniMation != value)
                {
                    _bProGressAniMation = value;
                    base.OnPropertyChanged("ProGressAniMation");
                }
            }
        }

        /// <summary>
        /// Leaves the state at None with the animation off, the same result the BnrState setter
        /// would give for None.
        /// </summary>
        public BackupContent()
        {

        }

        /// <summary>
        /// Goes through the property setters, so the BnrState logic runs and ProGressAniMation
        /// matches the starting state.
        /// </summary>
        public BackupContent(BackupRestoreItem contentType, BackupState state)
        {
            BnRContentType = contentType;
            BnrState = state;
        }

        public BackupContent(BackupRestoreWMItem contentType, BackupState state)
        {
            BnRContentWMType = contentType;
            BnrState = state;
        }

        public BackupState BnrState
        {
            get { return bnrState; }
            set
            {
                bnrState = value;
                switch (value)
                {
                    case BackupState.None:
                        stateString = Res.MSG_PodcastStandby;
                        break;
                    case BackupState.Ready:
                        stateString = Res.MSG_PodcastStandby;
                        break;
                    case BackupState.Failed:
                        stateString = Res.MNU_ResultNotTransfer;
                        break;
                    case BackupState.Success:
                        stateString = Res.MNU_Success;
                        break;
                    case BackupState.Cancel:
                        stateString = Res.MNU_Cancel;
                        break;
                }

                // Only Transfer turns the animation on. Every other state, including Failed and
                // Success, turns it off. Because ProGressAniMation notifies only on a change,
                // going from Ready to Failed raises no animation notification, while BnrState
                // itself is notified on every set.
                if (value == BackupState.Transfer)
                {
                    ProGressAniMation = true;
                }
                else
                {
                    ProGressAniMation = false;
                }
                OnPropertyChanged("BnrState");
            }
        }

        public bool IsChecked
        {
            set
            {
                isChecked = value;
                OnPropertyChanged("IsChecked");
            }
            get
            {
                return isChecked;
            }
        }

        public bool IsDataExist
        {
            set
            {
                isDataExist = value;
                OnPropertyChanged("IsDataExist");
            }
            get
            {
                return isDataExist;
            }
        }

        public bool IsVisibleItem
        {
            get
            {
                return isVisibleItem;
            }
            set
            {
                // Also raises IsVisible, because IsVisible has no setter and is computed from
                // isVisibleItem; without this second call, bindings to IsVisible would keep the
                // old value.
                isVisibleItem = value;
                OnPropertyChanged("IsVisibleItem");
                OnPropertyChanged("IsVisible");
            }
        }

        /// <summary>
        /// Maps true to Visible and false to Collapsed, never Hidden, so a hidden entry takes no
        /// layout space.
        /// </summary>
        public Visibility IsVisible
        {
            get
            {
                if (isVisibleItem)
                    return Visibility.Visible;
                else
                    return Visibility.Collapsed;
            }
        }

        /// <summary>
        /// The setters for both content types raise no change notification.
        /// </summary>
        public BackupRestoreItem BnRContentType
        {
            get { return bnrContentType; }
            set { bnrContentType = value;  }
        }

        public BackupRestoreWMItem BnRContentWMType
        {
            get { return bnrContentWMType; }
            set { bnrContentWMType = value; }
        }

        /// <summary>
        /// Defaults to false; the setter notifies on every assignment.
        /// </summary>
        bool _IsMustBackUp = false;
        public bool IsMustBackUp
        {
            get
            {
                return _IsMustBackUp;
            }
            set
            {
                _IsMustBackUp = value;
                OnPropertyChanged("IsMustBackUp");
            }
        }
    }

    /// <summary>
    /// Casts the value straight to bool. A null value throws NullReferenceException on unboxing,
    /// and a non-bool value throws InvalidCastException.
    /// </summary>
    public class BoolVisbilityConverter : IValueConverter
    {
        public object Convert(object value, Type targetType,
            object param, System.Globalization.CultureInfo culture)
        {
            if ((bool)value)
                return Visibility.Visible;
            else
                return Visibility.Collapsed;
        }

        /// <summary>
        /// Returns an empty string whatever the input, so there is no real reverse conversion.
        /// </summary>
        public object ConvertBack(object value, Type targetType,
          object param, System.Globalization.CultureInfo culture)
        {
            return "";
        }
    }

    /// <summary>
    /// Uses exactly the same true-to-Visible, false-to-Collapsed mapping as BoolVisbilityConverter.
    /// </summary>
    public class BoolVisbilityConverterReboot : IValueConverter
    {
        public object Convert(object value, Type targetType,
            object param, System.Globalization.CultureInfo culture)
        {
            if ((bool)value)
                return Visibility.Visible;
            else
                return Visibility.Collapsed;
        }

        public object ConvertBack(object value, Type targetType,
          object param, System.Globalization.CultureInfo culture)
        {
            return "";
        }
    }

    /// <summary>
    /// Shows only for Transfer and collapses for every other state, the same condition that drives
    /// ProGressAniMation.
    /// </summary>
    public class BoolVisbilityIconConverter : IValueConverter
    {
        public object Convert(object value, Type targetType,
            object param, System.Globalization.CultureInfo culture)
        {
            Visibility retVal = Visibility.Collapsed;

            BackupState state = (BackupState)value;
            switch (state)
            {
                case BackupState.Transfer:
                    retVal = Visibility.Visible;
                    break;
            }

            return retVal;

        }

        public object ConvertBack(object value, Type targetType,
          object param, System.Globalization.CultureInfo culture)
        {
            return "";
        }
    }

    /// <summary>
    /// Visible for each of the eight states listed. Any value outside them, such as an enum number
    /// with no case here, falls back to Collapsed.
    /// </summary>
    public class BoolVisbilityTextConverter : IValueConverter
    {
        public object Convert(object value, Type targetType,
            object param, System.Globalization.CultureInfo culture)
        {
            Visibility retVal = Visibility.Collapsed;

            switch ((BackupState)value)
            {
                case BackupState.None:
                    retVal = Visibility.Visible;
                    break;
                case BackupState.Ready:
                    retVal = Visibility.Visible;
                    break;
                case BackupState.Transfer:
                    retVal = Visibility.Visible;
                    break;
                case BackupState.Failed:
                    retVal = Visibility.Visible;
                    break;
                case BackupState.ItemOverFlow:
                    retVal = Visibility.Visible;
                    break;
                case BackupState.DiscFull:
                    retVal = Visibility.Visible;
                    break;
                case BackupState.Success:
                    retVal = Visibility.Visible;
                    break;
                case BackupState.Cancel:
                    retVal = Visibility.Visible;
                    break;
            }

            return retVal;
        }

        public object ConvertBack(object value, Type targetType,
          object param, System.Globalization.CultureInfo culture)
        {
            return "";
        }
    }

    /// <summary>
    /// Turns a BackupState into the status text shown for an entry.
    /// </summary>
    public class BoolVisbilityStringConverter : IValueConverter
    {
        public object Convert(object value, Type targetType,
            object param, System.Globalization.CultureInfo culture)
        {
            // This default covers every state without a case, so ItemOverFlow and DiscFull get the
            // same resource string as Ready.
            string retVal = Res.MSG_PodcastStandby;

            switch ((BackupState)value)
            {
                case BackupState.None:
                    // None yields an empty string, unlike the BnrState setter, which gives None
                    // the same resource as Ready; an entry in None shows no text here.
                    retVal = "";
                    break;
                case BackupState.Ready:
                    retVal = Res.MSG_PodcastStandby;
                    break;
                case BackupState.Failed:
                    retVal = Res.MNU_ResultNotTransfer;
                    break;
                case BackupState.Success:
                    retVal = Res.MNU_Success;
                    break;
                case BackupState.Cancel:
                    retVal = Res.MNU_Cancel;
                    break;
                case BackupState.Transfer:
                    retVal = Res.MSG_BnRTransfering;
                    break;
            }

            return retVal;

        }

        public object ConvertBack(object value, Type targetType,
          object param, System.Globalization.CultureInfo culture)
        {
            return "";
        }
    }

    /// <summary>
    /// Visible only for Success.
    /// </summary>
    public class BoolVisbilitySucessConverter : IValueConverter
    {
        public object Convert(object value, Type targetType,
            object param, System.Globalization.CultureInfo culture)
        {
            Visibility retVal = Visibility.Collapsed;

            BackupState state = (BackupState)value;
            switch (state)
            {
                case BackupState.Success:
                    retVal = Visibility.Visible;
                    break;
            }

            return retVal;

        }

        public object ConvertBack(object value, Type targetType,
          object param, System.Globalization.CultureInfo culture)
        {
            return "";
        }
    }

    /// <summary>
    /// Visible only for Ready; None stays collapsed, although elsewhere None and Ready share a
    /// status string.
    /// </summary>
    public class BoolVisbilityReadyConverter : IValueConverter
    {
        public object Convert(object value, Type targetType,
            object param, System.Globalization.CultureInfo culture)
        {
            Visibility retVal = Visibility.Collapsed;

            BackupState state = (BackupState)value;
            switch (state)
            {
                case BackupState.Ready:
                    retVal = Visibility.Visible;
                    break;
            }

            return retVal;

        }

        public object ConvertBack(object value, Type targetType,
          object param, System.Globalization.CultureInfo culture)
        {
            return "";
        }
    }

    /// <summary>
    /// Both Failed and DiscFull show this element, so a full disc is displayed as a failure.
    /// ItemOverFlow is handled separately by BoolVisbilityOverFlowConverter.
    /// </summary>
    public class BoolVisbilityFailedConverter : IValueConverter
    {
        public object Convert(object value, Type targetType,
            object param, System.Globalization.CultureInfo culture)
        {
            Visibility retVal = Visibility.Collapsed;

            switch ((BackupState)value)
            {
                case BackupState.Failed:
                    retVal = Visibility.Visible;
                    break;
                case BackupState.DiscFull:
                    retVal = Visibility.Visible;
                    break;
            }

            return retVal;

        }

        public object ConvertBack(object value, Type targetType,
          object param, System.Globalization.CultureInfo culture)
        {
            return "";
        }
    }

    /// <summary>
    /// Visible only for ItemOverFlow and collapsed for every other state.
    /// </summary>
    public class BoolVisbilityOverFlowConverter : IValueConverter
    {
        public object Convert(object value, Type targetType,
            object param, System.Globalization.CultureInfo culture)
        {
            Visibility retVal = Visibility.Collapsed;

            BackupState state = (BackupState)value;
            switch (state)
            {
                case BackupState.ItemOverFlow:
                    retVal = Visibility.Visible;
                    break;
            }

            return retVal;

        }

        public object ConvertBack(object value, Type targetType,
          object param, System.Globalization.CultureInfo culture)
        {
            return "";
        }
    }


}
