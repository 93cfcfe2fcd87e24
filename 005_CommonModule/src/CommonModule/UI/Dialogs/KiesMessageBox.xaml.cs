/*
 * A WPF modal message box used in place of MessageBox.Show. Every Show overload ends in one of
 * three builders that close any box still held in the static kmb field, create a new window, fill
 * a KiesMessageBoxVM with the text, buttons, icon, default result, options and X-button flag, and
 * block in ShowDialog. When ShowDialog returns, the builder returns the view model's
 * MessageBoxResult. On Loaded the window focuses the button that matches the default result,
 * optionally sizes itself around the message, and applies language, text direction and font from a
 * registry value. A plug-in key handed through a static field lets ClosePopups close only the box
 * shown for that key.
 */
using System;
using System.Collections.Generic;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Media;

using Kies.UI.Dialogs;
using Microsoft.Win32;
using CommonModule.Util;

namespace Kies.UI.Dialogs
{
    /// <summary>
    /// KiesMessageBox.xaml에 대한 상호 작용 논리
    /// </summary>
    public partial class KiesMessageBox : Window
    {
        /// <summary>
        /// Read only in the Loaded handler; every builder sets it before ShowDialog, so the value
        /// is in place when Loaded fires.
        /// </summary>
        public bool IsAutoSize
        {
            get { return (bool)GetValue(IsAutoSizeProperty); }
            set { SetValue(IsAutoSizeProperty, value); }
        }

        /// <summary>
        /// Defaults to false, so the XAML's fixed size is kept unless a caller asks for auto
        /// sizing.
        /// </summary>
        public static readonly DependencyProperty IsAutoSizeProperty =
            DependencyProperty.Register("IsAutoSize", typeof(bool),
            typeof(KiesMessageBox), new PropertyMetadata(false));

        /// <summary>
        /// PopupStack : Popup을 처리하기 위해서 Stack 구조로 변경
        /// </summary>
        private static KiesMessageBox kmb = null;
        private static System.Collections.Generic.Stack<KiesMessageBox> PopupStack = new Stack<KiesMessageBox>();

        /// <summary>
        /// The key of the plug-in that showed this box (null when none was given); ClosePopups
        /// closes the box of one key.
        /// </summary>
        public string PluginKey { get; private set; }
        /// <summary>
        /// Hand-off slot from Show(owner, text, caption, pluginKey) to the constructor, because the
        /// window is created deep inside the shared Show path, which has no key parameter.
        /// </summary>
        private static string _showingPluginKey;

        public KiesMessageBox()
        {
            InitializeComponent();
            // Copies the pending key and clears it at once, so a later box built without a key
            // gets a null PluginKey instead of inheriting this one.
            PluginKey = _showingPluginKey;
            _showingPluginKey = null;
            // Focus and sizing wait for Loaded, because the buttons and the measured text block
            // are only ready once the window is loaded.
            this.Loaded += new RoutedEventHandler(KiesMessageBox_Loaded);
        }

        void KiesMessageBox_Loaded(object sender, RoutedEventArgs e)
        {
            // The builders assign DataContext before ShowDialog, so it is set by now; with any
            // other DataContext the whole handler is skipped, including the language setup.
            KiesMessageBoxVM msgBoxVM = this.DataContext as KiesMessageBoxVM;
            if (msgBoxVM != null)
            {
                // Moves keyboard focus to the button that matches the requested default result.
                switch (msgBoxVM.MessageBoxResult)
                {
                    // Built-In Result isn't using
                    case MessageBoxResult.Cancel:
                        this.ui_buttonCancel.Focus();
                        break;
                    case MessageBoxResult.No:
                        this.ui_buttonNo.Focus();
                        break;
                    // With no default, OK and OKCancel focus OK, while YesNo and YesNoCancel focus
                    // Yes; any other button set leaves focus where WPF put it.
                    case MessageBoxResult.None:
                        if (msgBoxVM.MessageBoxButton == MessageBoxButton.OK || msgBoxVM.MessageBoxButton == MessageBoxButton.OKCancel)
                        {
                            this.ui_buttonOk.Focus();
                        }
                        else if (msgBoxVM.MessageBoxButton == MessageBoxButton.YesNoCancel || msgBoxVM.MessageBoxButton == MessageBoxButton.YesNo)
                        {
                            this.ui_buttonYes.Focus();
                        }
                        break;
                    case MessageBoxResult.OK:
                        this.ui_buttonOk.Focus();
                        break;
                    case MessageBoxResult.Yes:
                        this.ui_buttonYes.Focus();
                        break;
                }

                if (this.IsAutoSize)
                {
                    // Clearing MaxHeight and setting Width and Height to Auto (NaN) lets
                    // SizeToContent.Height grow the window to the content height.
                    this.ClearValue(Window.MaxHeightProperty);
                    this.SetValue(Window.WidthProperty, new LengthConverter().ConvertFromString("Auto"));
                    this.SetValue(Window.HeightProperty, new LengthConverter().ConvertFromString("Auto"));
                    this.SizeToContent = SizeToContent.Height;

                    // The layout grid is sized from the rendered message plus fixed margins. For
                    // example, a 300 by 40 text block gives a 362 by 160 grid.
                    this.ui_gdMainLayout.Width = this.ui_tblkMsg.ActualWidth + 62;
                    this.ui_gdMainLayout.Height = this.ui_tblkMsg.ActualHeight + 120;
                }

                // 언어별 폰트 설정
                try
                {
                    RegistryKey rk;

                    // The registry location depends on which program is running. For any other
                    // program the handler returns here, after focus and sizing have already been
                    // done.
                    if (Environ.RUNNING_PROGRAM.KIES == Environ.ProgramUsingAgent)
                    {
                        rk = Registry.CurrentUser.OpenSubKey(Environ.FUS_REG_KIES_PROG_INSTALL_PATH);
                    }
                    else if (Environ.RUNNING_PROGRAM.EZUPDATER == Environ.ProgramUsingAgent)
                    {
                        rk = Registry.CurrentUser.OpenSubKey(Environ.FUS_REG_EZUPDTR_INSTALL_PATH);
                    }
                    else
                    {
                        return;
                    }

                    // Registry.GetValue takes the full key path from rk.Name and returns "ko-KR"
                    // when the Language value is absent. If OpenSubKey found no key, this line
                    // throws and the empty catch leaves language, direction and font unchanged.
                    string strLocale = Registry.GetValue(rk.Name, "Language", "ko-KR") as string;
                    // Upper-casing makes the comparisons below independent of how the locale was
                    // stored; for example, "ar-ae" becomes "AR-AE".
                    strLocale = strLocale.ToUpperInvariant();

                    // Sets the window's xml:lang, which WPF uses for culture-aware text shaping
                    // and font fallback.
                    this.Language = System.Windows.Markup.XmlLanguage.GetLanguage(strLocale);

                    // Right To Left
                    if (strLocale.Equals("AR-AE") || strLocale.Equals("HE-IL"))
                    {
                        // Arabic and Hebrew locales mirror the whole window, buttons included.
                        this.FlowDirection = FlowDirection.RightToLeft;
                    }
                    
                    // for Chines
                    if (strLocale.Equals("ZH-CN"))
                    {
                        // A comma-separated family list: WPF takes glyphs from the first family
                        // that has them and falls back to the next.
                        this.FontFamily = new System.Windows.Media.FontFamily("SimSun,Arial");
                    }

                    // for Japanese
                    if (strLocale.Equals("JA-JP"))
                    {
                        this.FontFamily = new System.Windows.Media.FontFamily("Meiryo UI, MS PGothic, Arial");
                    }
                
                }
                catch (Exception)
                {
                }
            }
        }

        #region MessageBox.Show Member
        /// <summary>
        /// The convenience overloads fill the gaps with auto sizing off, a null owner, an empty
        /// caption, OK only, no icon, a None default, no options and the X button shown.
        /// </summary>
        public static MessageBoxResult Show(string messageBoxText)
        {
            return KiesMessageBox.Show(false, null, messageBoxText, String.Empty, MessageBoxButton.OK, MessageBoxImage.None, MessageBoxResult.None, MessageBoxOptions.None, null, true);
        }

        public static MessageBoxResult Show(string messageBoxText, string caption)
        {
            return KiesMessageBox.Show(false, null, messageBoxText, caption, MessageBoxButton.OK, MessageBoxImage.None, MessageBoxResult.None, MessageBoxOptions.None, null, true);
        }

        public static MessageBoxResult Show(bool bAutoSize, string messageBoxText, string caption)
        {
            return KiesMessageBox.Show(bAutoSize, null, messageBoxText, caption, MessageBoxButton.OK, MessageBoxImage.None, MessageBoxResult.None, MessageBoxOptions.None, null, true);
        }

        public static MessageBoxResult Show(bool bAutoSize, string messageBoxText, string caption, MessageBoxButton button)
        {
            return KiesMessageBox.Show(bAutoSize, null, messageBoxText, caption, button, MessageBoxImage.None, MessageBoxResult.None, MessageBoxOptions.None, null, true);
        }

        public static MessageBoxResult Show(bool bAutoSize, Window owner, string messageBoxText, string caption)
        {
            return KiesMessageBox.Show(bAutoSize, owner, messageBoxText, caption, System.Windows.MessageBoxButton.OK, System.Windows.MessageBoxImage.None, MessageBoxResult.None, MessageBoxOptions.None, null, true);
        }

        public static MessageBoxResult Show(Window owner, string messageBoxText)
        {
            return KiesMessageBox.Show(false, owner, messageBoxText, String.Empty, MessageBoxButton.OK, MessageBoxImage.None, MessageBoxResult.None, MessageBoxOptions.None, null, true);
        }


        public static MessageBoxResult Show(string messageBoxText, string caption, MessageBoxButton button)
        {
            return KiesMessageBox.Show(false, null, messageBoxText, caption, button, MessageBoxImage.None, MessageBoxResult.None, MessageBoxOptions.None, null, true);
        }

        public static MessageBoxResult Show(Window owner, string messageBoxText, string caption)
        {
            return KiesMessageBox.Show(false, owner, messageBoxText, caption, System.Windows.MessageBoxButton.OK, System.Windows.MessageBoxImage.None, MessageBoxResult.None, MessageBoxOptions.None, null, true);
        }

        public static MessageBoxResult Show(string messageBoxText, string caption, MessageBoxButton button, MessageBoxImage icon)
        {
            return KiesMessageBox.Show(false, null, messageBoxText, caption, button, icon, MessageBoxResult.None, MessageBoxOptions.None, null, true);
        }

        public static MessageBoxResult Show(Window owner, string messageBoxText, string caption, MessageBoxButton button)
        {
            return KiesMessageBox.Show(false, owner, messageBoxText, caption, button, MessageBoxImage.None, MessageBoxResult.None, MessageBoxOptions.None, null, true);
        }

        public static MessageBoxResult Show(string messageBoxText, string caption, MessageBoxButton button, MessageBoxImage icon, MessageBoxResult defaultResult)
        {
            return KiesMessageBox.Show(false, null, messageBoxText, caption, button, icon, defaultResult, MessageBoxOptions.None, null, true);
        }

        public static MessageBoxResult Show(Window owner, string messageBoxText, string caption, MessageBoxButton button, MessageBoxImage icon)
        {
            return KiesMessageBox.Show(false, owner, messageBoxText, caption, button, icon, MessageBoxResult.None, MessageBoxOptions.None, null, true);
        }

        public static MessageBoxResult Show(string messageBoxText, string caption, MessageBoxButton button, MessageBoxImage icon, MessageBoxResult defaultResult, MessageBoxOptions options)
        {
            return KiesMessageBox.Show(false, null, messageBoxText, caption, button, icon, defaultResult, options, null, true);
        }

        public static MessageBoxResult Show(Window owner, string messageBoxText, string caption, MessageBoxButton button, MessageBoxImage icon, MessageBoxResult defaultResult)
        {
            return KiesMessageBox.Show(false, owner, messageBoxText, caption, button, icon, defaultResult, MessageBoxOptions.None, null, true);
        }

        public static MessageBoxResult Show(Window owner, string messageBoxText, string caption, MessageBoxButton button, MessageBoxImage icon, MessageBoxResult defaultResult, MessageBoxOptions options)
        {
            // Unlike the other shortcuts, this overload passes false for showXButton.
            return KiesMessageBox.Show(false, owner, messageBoxText, caption, button, icon, defaultResult, options, null, false);
        }

        /// <summary>
        /// Main builder. The DeviceCenter argument is accepted but not read here.
        /// </summary>
        public static MessageBoxResult Show(bool bAutoSize, Window owner, string messageBoxText, string caption, MessageBoxButton button, MessageBoxImage icon, MessageBoxResult defaultResult, MessageBoxOptions options, object DeviceCenter, bool showXButton)
        {
            // Closes and drops the box still held from an earlier call before the new one is made,
            // so kmb refers to one box at a time.
            if (kmb != null)
            {
                KiesMessageBoxVM obj = kmb.DataContext as KiesMessageBoxVM;
                kmb.Close();
                kmb = null;
            }

            kmb = new KiesMessageBox();

            // A null owner falls back to the application's main window, which can itself be null.
            if (null == owner)
            {
                owner = Application.Current.MainWindow;
            }

            kmb.Owner = owner;

            // MessageBoxResult starts as defaultResult and is read back after ShowDialog. If
            // nothing changes it while the box is open, the caller gets defaultResult back.
            KiesMessageBoxVM popUpData = new KiesMessageBoxVM();
            popUpData.Message = messageBoxText;
            popUpData.Caption = caption;
            popUpData.MessageBoxButton = button;
            popUpData.MessageBoxImage = icon;
            popUpData.MessageBoxResult = defaultResult;
            popUpData.MessageBoxOptions = options;
            popUpData.ShowXButton = showXButton;

            kmb.DataContext = popUpData;

            // Starts centered on the screen and switches to centering on the owner only when an
            // owner is set.
            kmb.WindowStartupLocation = WindowStartupLocation.CenterScreen;
            if (kmb.Owner != null)
            {
                kmb.WindowStartupLocation = WindowStartupLocation.CenterOwner;
            }

            kmb.IsAutoSize = bAutoSize;

            // Blocks until the window closes, whether by a button, the X button, or Close called
            // from ClosePopups or from a later Show.
            kmb.ShowDialog();

            // Reads from the local view model, not from kmb, which may already have been replaced
            // or set to null by the time ShowDialog returns.
            return popUpData.MessageBoxResult;
        }

        /// <summary>
        /// Shows the box as Show(owner, messageBoxText, caption) does, keyed by the plug-in that
        /// shows it, so that ClosePopups(pluginKey) can close it.
        /// </summary>
        public static MessageBoxResult Show(Window owner, string messageBoxText, string caption, string pluginKey)
        {
            // Set just before the window is constructed, so the constructor picks up the key.
            _showingPluginKey = pluginKey;
            try
            {
                return Show(owner, messageBoxText, caption);
            }
            finally
            {
                // Cleared in finally so that a failing Show does not leave the key for the next
                // box.
                _showingPluginKey = null;
            }
        }

        /// <summary>
        /// Closes the open message box (only one is open at a time) when it was shown under
        /// pluginKey.
        /// </summary>
        public static void ClosePopups(string pluginKey)
        {
            // A null PluginKey never matches, so boxes shown without a key, and calls with a null
            // pluginKey, never close anything here.
            if (kmb != null && kmb.PluginKey != null && kmb.PluginKey == pluginKey)
            {
                kmb.Close();
                kmb = null;
            }
        }

        /// <summary>
        /// Same steps as the main builder, but it also hands the created window back through
        /// outKmb.
        /// </summary>
        public static MessageBoxResult Show(bool bAutoSize, Window owner, string messageBoxText, string caption, MessageBoxButton button, MessageBoxImage icon, MessageBoxResult defaultResult, MessageBoxOptions options, object DeviceCenter, bool showXButton, out KiesMessageBox outKmb)
        {
            if (kmb != null)
            {
                KiesMessageBoxVM obj = kmb.DataContext as KiesMessageBoxVM;
                kmb.Close();
                kmb = null;
            }

            kmb = new KiesMessageBox();

            if (null == owner)
            {
                owner = Application.Current.MainWindow;
            }

            kmb.Owner = owner;
            outKmb = kmb;

            KiesMessageBoxVM popUpData = new KiesMessageBoxVM();
            popUpData.Message = messageBoxText;
            popUpData.Caption = caption;
            popUpData.MessageBoxButton = button;
            popUpData.MessageBoxImage = icon;
            popUpData.MessageBoxResult = defaultResult;
            popUpData.MessageBoxOptions = options;
            popUpData.ShowXButton = showXButton;

            kmb.DataContext = popUpData;

            kmb.WindowStartupLocation = WindowStartupLocation.CenterScreen;
            if (kmb.Owner != null)
            {
                kmb.WindowStartupLocation = WindowStartupLocation.CenterOwner;
            }

            kmb.IsAutoSize = bAutoSize;

            kmb.ShowDialog();

            return popUpData.MessageBoxResult;
        }

        /// <summary>
        /// Sets no Owner, so the Owner check below is always false and the box opens centered on
        /// the screen. Topmost keeps it above other windows.
        /// </summary>
        public static MessageBoxResult Show_UACCancel(bool bAutoSize, Window owner, string messageBoxText, string caption, MessageBoxButton button, MessageBoxImage icon, MessageBoxResult defaultResult, MessageBoxOptions options, object DeviceCenter, bool showXButton)
        {
            if (kmb != null)
            {
                KiesMessageBoxVM obj = kmb.DataContext as KiesMessageBoxVM;
                kmb.Close();
                kmb = null;
            }

            kmb = new KiesMessageBox();

            KiesMessageBoxVM popUpData = new KiesMessageBoxVM();
            popUpData.Message = messageBoxText;
            popUpData.Caption = caption;
            popUpData.MessageBoxButton = button;
            popUpData.MessageBoxImage = icon;
            popUpData.MessageBoxResult = defaultResult;
            popUpData.MessageBoxOptions = options;
            popUpData.ShowXButton = showXButton;

            kmb.DataContext = popUpData;

            kmb.WindowStartupLocation = WindowStartupLocation.CenterScreen;
            if (kmb.Owner != null)
            {
                kmb.WindowStartupLocation = WindowStartupLocation.CenterOwner;
            }

            // Set before ShowDialog so the window opens above other windows from the start.
            kmb.Topmost = true;
            kmb.IsAutoSize = bAutoSize;

            kmb.ShowDialog();

            return popUpData.MessageBoxResult;
        }
        #endregion
    }
}
