/*
 * A login popup frame that exposes the password box's content through loginPwd and puts the caret
 * at the end of the ID box once the control becomes idle.
 */
using System.Windows;
using System.Windows.Controls;
using System.Windows.Data;
using Kies.Locale.Resources;
using Kies.UI.Dialogs;

namespace Kies.Plugin.DeviceHost.Popup
{
public partial class LoginPopup : UserControl, IPopupFrame
{
    public event Close Closed;
    /// <summary>
    /// The null checks make Close and SetTitle do nothing when the host has not subscribed.
    /// </summary>
    public void Close() { if (Closed != null) Closed(); }

    public bool DialogResult { get; set; }

    /// <summary>
    /// It reads and writes the PasswordBox directly, because PasswordBox.Password is not a
    /// dependency property that can be bound.
    /// </summary>
    public string loginPwd 
    {
        get
        {
            return this.txtbox_pwd.Password;
        }
        set
        {
            this.txtbox_pwd.Password = value;
        }
    }
    public event SetTitle TitleChange;
    public void SetTitle(string title) { if (TitleChange != null) TitleChange(title); }

    private delegate void SetFocusInput();

    public LoginPopup()
    {
        LoginPopup.SetFocusInput sf = new SetFocusInput(this.SetFocusGroupInput);
        // Queued at ContextIdle, the focus call runs only after the constructor and layout finish,
        // by which time InitializeComponent has created txtbox_id.
        this.Dispatcher.BeginInvoke(System.Windows.Threading.DispatcherPriority.ContextIdle, sf);

        this.InitializeComponent();
    }

    private void txtbox_pwd_SourceUpdated(object sender, System.Windows.Data.DataTransferEventArgs e)
    {
    }
    private void SetFocusGroupInput()
    {
        this.txtbox_id.Focus();
        // Puts the caret after any prefilled text; a 5-character ID, for example, leaves it at
        // position 5.
        this.txtbox_id.SelectionStart = this.txtbox_id.Text.Length;
    }
}

} // namespace Kies.Plugin.DeviceHost.Popup
