/*
 * Runs a transfer progress popup that sits inside a SubFrame, which it reads from the
 * MainSubFrameProperty attached value, and resizes that frame as its content changes. The caller
 * sets properties such as ModelName, PIMSAppType, TargetType and IsProgressBarDynamic before the
 * control loads. It then sets IsCompleted or IsForceCompleted. Before Loaded, those setters only
 * store the flag, and InitControls acts on it later. After Loaded, completion either closes the
 * frame or switches to a result layout with Check Now and Check Later buttons. The button pressed
 * is recorded in BoxResult before the frame closes.
 */
using System;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Controls.Primitives;
using System.Windows.Media.Imaging;
using System.Windows.Threading;
using CalleVex.Common.Data;
using CalleVex.Common.Resources;
using CalleVex.UI.Common;
using CalleVex.UI.Controls;

namespace CalleVex.UI.Dialogs;

public partial class PIMSProgressPopup : UserControl
{
    private bool _isCompleted = false;

    private bool _isForceCompleted = false;

    private bool _isLoaded = false;

    private bool _isForceCancelBtnCollapsed = false;

    /// <summary>
    /// When true, the Loaded handler keeps the Cancel button hidden even for the app types and
    /// device target that would show it.
    /// </summary>
    public bool IsForceCancelBtnCollapsed
    {
        get
        {
            return _isForceCancelBtnCollapsed;
        }
        set
        {
            _isForceCancelBtnCollapsed = value;
        }
    }

    public ePIMSAppType PIMSAppType { get; set; }

    public SavingTargetType TargetType { get; set; }

    /// <summary>
    /// Shown in the phonebook result layout for device targets, through the added and canceled
    /// message formats.
    /// </summary>
    public int PBAddedCount { get; set; }

    public int PBCanceledCount { get; set; }

    public string ModelName { get; set; }

    public string PhoneNumber { get; set; }

    /// <summary>
    /// Completion entry point for normal finishes. A dynamic bar is first driven to Maximum so it
    /// reads 100%. After Loaded, the bar is stopped but a dynamic one stays visible. Then the popup
    /// either closes or switches to the result layout, depending on IsWaitAfterCompleted.
    /// </summary>
    public bool IsCompleted
    {
        get
        {
            return _isCompleted;
        }
        set
        {
            _isCompleted = value;
            if (_isCompleted && IsProgressBarDynamic)
            {
                Value = Maximum;
            }
            if (_isLoaded)
            {
                if (_isCompleted)
                {
                    InitProgressBar(hideDynamicProgressBar: false);
                }
                if (!IsWaitAfterCompleted)
                {
                    // The popup is closed right away here, and the timer's CloseProc calls
                    // ClosePopup once more after one second and stops itself.
                    DispatcherTimer dispatcherTimer = new DispatcherTimer();
                    dispatcherTimer.Interval = TimeSpan.FromMilliseconds(1000.0);
                    dispatcherTimer.Tick += CloseProc;
                    dispatcherTimer.Start();
                    ClosePopup();
                }
                else
                {
                    ChangeLayout();
                }
            }
        }
    }

    /// <summary>
    /// Completion entry point for forced finishes. Unlike IsCompleted, it always hides the progress
    /// grid, including a dynamic one. Setting it to false after load still switches to the result
    /// layout.
    /// </summary>
    public bool IsForceCompleted
    {
        get
        {
            return _isForceCompleted;
        }
        set
        {
            _isForceCompleted = value;
            // Before Loaded the flag is only stored, and InitControls acts on it later.
            if (!_isLoaded)
            {
                return;
            }
            InitProgressBar();
            if (_isForceCompleted)
            {
                if (!IsWaitAfterCompleted)
                {
                    ClosePopup();
                }
                else
                {
                    ChangeLayout();
                }
            }
            else
            {
                ChangeLayout();
            }
        }
    }

    public WorkType CurrentWorkType { get; set; }

    public bool IsWorking { get; set; }

    public bool IsWaitAfterCompleted { get; set; }

    public string TbkMainTextBlock { get; set; }

    public ProgressDlgResult BoxResult { get; set; }

    public SupportFieldDataItems supportFieldList { get; set; }

    public bool IsProgressBarDynamic { get; set; }

    /// <summary>
    /// Defaults to 0 until a caller assigns a connection.
    /// </summary>
    public int DeviceConnectionID { get; set; } = 0;

    public PIMSProgressPopup()
    {
        InitializeComponent();
        IsProgressBarDynamic = false;
        IsWorking = true;
        Loaded += PIMSProgressPopup1_Loaded;
    }

    /// <summary>
    /// Runs once from the Loaded handler, after the caller's properties are in place. It copies
    /// text into the controls and wires the buttons. It sizes the frame, then replays any
    /// completion that was set before load.
    /// </summary>
    private void InitControls()
    {
        ui_tbkModelName.Text = ModelName;
        ui_tbkPhoneNumber.Text = PhoneNumber;
        // Empty model or phone strings collapse their text blocks so they take no height in
        // SetFrameHeight.
        if (ui_tbkModelName.Text.Length == 0)
        {
            ui_tbkModelName.Visibility = Visibility.Collapsed;
        }
        if (ui_tbkPhoneNumber.Text.Length == 0)
        {
            ui_tbkPhoneNumber.Visibility = Visibility.Collapsed;
        }
        ui_tbkMainTextBlock.Text = TbkMainTextBlock;
        if (TargetType == SavingTargetType.PC)
        {
            ui_imageIcon.Source = new BitmapImage(new Uri("../Image/Device/phonebook_topc.png", UriKind.Relative));
        }
        else
        {
            ui_imageIcon.Source = new BitmapImage(new Uri("../Image/Device/imgDevicePhone.png", UriKind.Relative));
        }
        ui_btnCancel.Click += ui_btnCancel_Click;
        ui_btnCheckLater.Click += ui_btnCheckLater_Click;
        ui_btnCheckNow.Click += ui_btnCheckNow_Click;
        ui_lsvShowSupportedInfo.ItemsSource = supportFieldList;
        // Removes the supported-info list's height from the frame; the expander and toggle
        // handlers add it back when the list is opened.
        DecreaseFrameHeight(ui_lsvShowSupportedInfo.Height);
        SetFrameHeight();
        // Same result as the IsCompleted setter after load. Here, though, the grid is hidden even
        // for a dynamic bar, and no immediate close precedes the one-second timer.
        if (IsCompleted)
        {
            InitProgressBar();
            if (!IsWaitAfterCompleted)
            {
                DispatcherTimer dispatcherTimer = new DispatcherTimer();
                dispatcherTimer.Interval = TimeSpan.FromMilliseconds(1000.0);
                dispatcherTimer.Tick += CloseProc;
                dispatcherTimer.Start();
            }
            else
            {
                ChangeLayout();
            }
        }
        else if (IsForceCompleted)
        {
            // Before Loaded the setter could only store the flag; set again now, it acts on it.
            IsForceCompleted = true;
        }
        IsInitialize = true;
    }

    /// <summary>
    /// Turns the popup into its result view. It stops and hides the progress, sets the completion
    /// text, hides the icon for PC targets and then applies the per-app-type button layout. Each
    /// branch ends by recomputing the frame height.
    /// </summary>
    public void ChangeLayout()
    {
        InitProgressBar();
        ChangeMainTextBlock();
        if (TargetType == SavingTargetType.PC)
        {
            ui_imageIcon.Visibility = Visibility.Collapsed;
        }
        switch (PIMSAppType)
        {
            case ePIMSAppType.Phonebook:
                ChangeLayout2PhonebookType();
                break;
            case ePIMSAppType.Default:
            case ePIMSAppType.Schedule:
                ChangeLayout2NotPhonebookType();
                break;
            case ePIMSAppType.MyDiary:
                ChangeLayout2MyDiary();
                break;
            default:
                // Timetable is handled in the default branch; app types not listed in this switch
                // keep the current buttons.
                if (PIMSAppType == ePIMSAppType.Timetable)
                {
                    ChangeLayout2Timetable();
                }
                break;
        }
    }

    private void ChangeLayout2PhonebookType()
    {
        // Added and canceled counts and the supported-info expander are shown only for transfers
        // to the device.
        if (TargetType == SavingTargetType.Device)
        {
            ui_tbkAdded.Visibility = Visibility.Visible;
            ui_tbkAdded.Text = string.Format(Res.CMN_TransferDlg_PB_AddedMsg, PBAddedCount);
            ui_tbkCanceled.Text = string.Format(Res.CMN_TransferDlg_PB_CanceledMsg, PBCanceledCount);
            ui_tbkInfo.Visibility = Visibility.Visible;
            ui_epdShowSuppoertedInfo.Visibility = Visibility.Visible;
        }
        InitProgressBar();
        ui_btnCancel.Visibility = Visibility.Collapsed;
        ui_btnCheckNow.Visibility = Visibility.Visible;
        ui_btnCheckLater.Visibility = Visibility.Visible;
        ui_stlSeperate.Visibility = Visibility.Visible;
        SetFrameHeight();
    }

    private void ChangeLayout2NotPhonebookType()
    {
        ui_btnCancel.Visibility = Visibility.Collapsed;
        ui_btnCheckNow.Visibility = Visibility.Visible;
        ui_btnCheckLater.Visibility = Visibility.Visible;
        ui_stlSeperate.Visibility = Visibility.Visible;
        SetFrameHeight();
    }

    private void ChangeLayout2MyDiary()
    {
        ui_btnCancel.Visibility = Visibility.Collapsed;
        ui_btnCheckNow.Visibility = Visibility.Visible;
        ui_btnCheckLater.Visibility = Visibility.Visible;
        ui_stlSeperate.Visibility = Visibility.Visible;
        SetFrameHeight();
    }

    private void ChangeLayout2Timetable()
    {
        ui_btnCancel.Visibility = Visibility.Collapsed;
        ui_btnCheckNow.Visibility = Visibility.Visible;
        ui_btnCheckLater.Visibility = Visibility.Visible;
        ui_stlSeperate.Visibility = Visibility.Visible;
        SetFrameHeight();
    }

    /// <summary>
    /// Picks the completion message by app type and direction, so a non-Device target gets the PC
    /// text. MyDiary and Timetable add a confirmation line below. App types not listed leave the
    /// text unchanged.
    /// </summary>
    private void ChangeMainTextBlock()
    {
        switch (PIMSAppType)
        {
            case ePIMSAppType.Phonebook:
                ui_tbkMainTextBlock.Text = ((TargetType != SavingTargetType.Device) ? Res.CMN_TransferDlg_PB_PC_Transferring_Completed : Res.CMN_TransferDlg_PB_Device_Transferring_Completed);
                break;
            case ePIMSAppType.Schedule:
                ui_tbkMainTextBlock.Text = ((TargetType != SavingTargetType.Device) ? Res.CMN_TransferDlg_Calendar_PC_Transferring_Completed : Res.CMN_TransferDlg_Calendar_Device_Transferring_Completed);
                break;
            case ePIMSAppType.Default:
                ui_tbkMainTextBlock.Text = ((TargetType != SavingTargetType.Device) ? Res.CMN_TransferDlg_MSGViewr_PC_Transferring_Completed : Res.CMN_TransferDlg_MSGViewr_Device_Transferring_Completed);
                break;
            case ePIMSAppType.MyDiary:
                ui_tbkMainTextBlock.Text = ((TargetType != SavingTargetType.Device) ? 
                    $"{Res.CMN_TransferDlg_MyDiary_PC_Transferring_Completed}\r\n{Res.CMN_Result_Confirm}" : 
                    $"{Res.CMN_TransferDlg_MyDiary_Device_Transferring_Completed}\r\n{Res.CMN_Result_Confirm}");
                break;
            default:
                if (PIMSAppType == ePIMSAppType.Timetable)
                {
                    ui_tbkMainTextBlock.Text = ((TargetType != SavingTargetType.Device) ?
                        $"{Res.CMN_TransferDlg_Timetable_PC_Transferring_Completed}\r\n{Res.CMN_Result_Confirm}" :
                        $"{Res.CMN_TransferDlg_Timetable_Device_Transferring_Completed}\r\n{Res.CMN_Result_Confirm}");
                }
                break;
        }
    }

    private void ChangeLayout2DefaultType()
    {
        ui_btnCancel.Visibility = Visibility.Collapsed;
        ui_tbkAdded.Visibility = Visibility.Collapsed;
        ui_tbkCanceled.Visibility = Visibility.Collapsed;
        ui_btnCancel.Visibility = Visibility.Collapsed;
        ui_btnCheckNow.Visibility = Visibility.Collapsed;
        ui_btnCheckLater.Visibility = Visibility.Collapsed;
        ui_stlSeperate.Visibility = Visibility.Collapsed;
        ui_tbkInfo.Visibility = Visibility.Collapsed;
        ui_gridShowSupportedInfo.Visibility = Visibility.Collapsed;
        SetFrameHeight();
    }

    /// <summary>
    /// Shrinks the hosting frame by the given amount; does nothing when no SubFrame is attached.
    /// </summary>
    private void DecreaseFrameHeight(double height)
    {
        SubFrame subFrame = (SubFrame)GetValue(DependencyProperties.MainSubFrameProperty);
        if (subFrame != null)
        {
            subFrame.Height -= height;
        }
    }

    private void IncreaseHeight(double height)
    {
        SubFrame subFrame = (SubFrame)GetValue(DependencyProperties.MainSubFrameProperty);
        if (subFrame != null)
        {
            subFrame.Height += height;
        }
    }

    private bool IsInitialize { get; set; }

    /// <summary>
    /// Fits the frame to its content. UpdateLayout runs first so each ActualHeight reflects the
    /// latest visibility changes. Collapsed grids add 0. For example, grid heights of 40, 30, 0,
    /// 60, 0 and 50 give a frame of 230 after the 50-pixel allowance.
    /// </summary>
    private void SetFrameHeight()
    {
        ui_gridModelInfo.UpdateLayout();
        ui_gridProgress.UpdateLayout();
        ui_gridTbkArea.UpdateLayout();
        ui_gridShowSupportedInfo.UpdateLayout();
        ui_gridButtonArea.UpdateLayout();
        SubFrame subFrame = (SubFrame)GetValue(DependencyProperties.MainSubFrameProperty);
        if (subFrame != null)
        {
            double height = ui_gridModelInfo.ActualHeight + ui_gridProgress.ActualHeight + ui_gridProgressDynamic.ActualHeight + ui_gridTbkArea.ActualHeight + ui_gridShowSupportedInfo.ActualHeight + ui_gridButtonArea.ActualHeight + 50.0;
            if (IsInitialize)
            {
                subFrame.Height = height;
                return;
            }
            subFrame.Height = height;
        }
    }

    /// <summary>
    /// Closes the hosting frame. When called from a thread other than the application's UI thread,
    /// the close is queued on the application dispatcher instead of running directly.
    /// </summary>
    private void ClosePopup()
    {
        SubFrame sub = (SubFrame)GetValue(DependencyProperties.MainSubFrameProperty);
        // Dispatcher.CurrentDispatcher returns the dispatcher of the calling thread, so this
        // compares the current thread with the UI thread.
        if (Dispatcher.CurrentDispatcher != Application.Current.Dispatcher)
        {
            Application.Current.Dispatcher.BeginInvoke(DispatcherPriority.Normal, (Action)delegate
            {
                if (sub != null)
                {
                    sub.Close();
                }
            });
        }
        else if (sub != null)
        {
            sub.Close();
        }
    }

    private void CloseProc(object sender, EventArgs e)
    {
        if (sender is DispatcherTimer dispatcherTimer)
        {
            dispatcherTimer.Stop();
            ClosePopup();
        }
    }

    private void InitProgressBar()
    {
        InitProgressBar(hideDynamicProgressBar: true);
    }

    /// <summary>
    /// Marks the work finished. The animated bar is paused, set to speed 0 and hidden. A dynamic
    /// bar is hidden only when hideDynamicProgressBar is true, which lets IsCompleted leave a full
    /// 100% bar on screen.
    /// </summary>
    private void InitProgressBar(bool hideDynamicProgressBar)
    {
        IsWorking = false;
        if (!IsProgressBarDynamic)
        {
            ui_progress.Pause();
            ui_progress.RepeatSpeed = 0.0;
            ProgressGrid.Visibility = Visibility.Hidden;
        }
        else if (hideDynamicProgressBar)
        {
            ProgressGrid.Visibility = Visibility.Hidden;
        }
    }


    public double Maximum
    {
        get
        {
            return ui_progressDynamic.Maximum;
        }
        set
        {
            ui_progressDynamic.Maximum = value;
        }
    }


    /// <summary>
    /// Progress of the dynamic bar, and it only moves forward: a value below the current one is
    /// ignored. For example, with Maximum 200, setting 50 shows "25%", and then setting 40 changes
    /// nothing. A negative percentage is shown as 0%.
    /// </summary>
    public double Value
    {
        get
        {
            return ui_progressDynamic.Value;
        }
        set
        {
            if (Value <= value)
            {
                ui_progressDynamic.Value = value;
                int num = (int)(Value * 100.0 / Maximum);
                num = ((num < 0) ? 0 : num);
                ui_tbxCounter.Text = $"{num}%";
            }
        }
    }

    /// <summary>
    /// The grid belonging to the active bar style; InitProgressBar hides this one.
    /// </summary>
    private Grid ProgressGrid
    {
        get
        {
            if (IsProgressBarDynamic)
            {
                return ui_gridProgressDynamic;
            }
            return ui_gridProgress;
        }
    }

    /// <summary>
    /// Detaches itself so setup runs only for the first Loaded event. Setting _isLoaded first lets
    /// completion setters called during or after InitControls act immediately.
    /// </summary>
    private void PIMSProgressPopup1_Loaded(object sender, RoutedEventArgs e)
    {
        base.Loaded -= PIMSProgressPopup1_Loaded;
        _isLoaded = true;
        if (IsProgressBarDynamic)
        {
            ui_gridProgress.Visibility = Visibility.Collapsed;
            ui_gridProgressDynamic.Visibility = Visibility.Visible;
            ui_tbxCounter.Text = "0%";
        }
        else
        {
            ui_gridProgress.Visibility = Visibility.Visible;
            ui_gridProgressDynamic.Visibility = Visibility.Collapsed;
        }
        // The Cancel button appears only for Phonebook, Default and MyDiary transfers to the
        // device.
        if ((PIMSAppType == ePIMSAppType.Phonebook || PIMSAppType == ePIMSAppType.Default || PIMSAppType == ePIMSAppType.MyDiary) && TargetType == SavingTargetType.Device && !IsForceCancelBtnCollapsed)
        {
            ui_btnCancel.Visibility = Visibility.Visible;
        }
        InitControls();
    }

    private void ui_btnCheckNow_Click(object sender, RoutedEventArgs e)
    {
        BoxResult = ProgressDlgResult.CheckNow;
        ClosePopup();
    }

    private void ui_btnCheckLater_Click(object sender, RoutedEventArgs e)
    {
        BoxResult = ProgressDlgResult.CheckLater;
        ClosePopup();
    }

    private void ui_btnCancel_Click(object sender, RoutedEventArgs e)
    {
        BoxResult = ProgressDlgResult.Cancel;
        ClosePopup();
    }

    /// <summary>
    /// Opening adds the list's declared Height, while closing subtracts its rendered ActualHeight.
    /// </summary>
    private void ui_btnShowSupportedInfo_Click(object sender, RoutedEventArgs e)
    {
        ToggleButton toggleButton = sender as ToggleButton;
        if (toggleButton.IsChecked == true)
        {
            IncreaseHeight(ui_lsvShowSupportedInfo.Height);
            ui_lsvShowSupportedInfo.Visibility = Visibility.Visible;
        }
        else
        {
            DecreaseFrameHeight(ui_lsvShowSupportedInfo.ActualHeight);
            ui_lsvShowSupportedInfo.Visibility = Visibility.Collapsed;
        }
    }

    /// <summary>
    /// Same as the toggle handler with an extra 20 pixels, which allows for the expander's own
    /// header.
    /// </summary>
    private void ui_epdShowSuppoertedInfo_Expanded(object sender, RoutedEventArgs e)
    {
        Expander expander = sender as Expander;
        if (expander.IsExpanded)
        {
            IncreaseHeight(ui_lsvShowSupportedInfo.Height + 20.0);
        }
        else
        {
            DecreaseFrameHeight(ui_lsvShowSupportedInfo.ActualHeight + 20.0);
        }
    }
}
