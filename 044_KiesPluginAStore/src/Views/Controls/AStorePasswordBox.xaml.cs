/*
 * User control that takes a password in a plain inner TextBox and shows a mask of dots in a
 * descendant TextBlock named passwordText. Each text change copies the TextBox text into the
 * Password dependency property. A change to Password from outside is written back into the
 * TextBox, and an equality check keeps the two from looping. The input method is turned off on
 * focus, and a visibility change clears both the text and the mask.
 */
namespace Kies.Plugin.AStore.Views.Controls
{
    using System.Windows;
    using System.Windows.Controls;
    using System.Windows.Input;
    using System.Windows.Media;

    public partial class AStorePasswordBox : UserControl
    {
        static AStorePasswordBox()
        {
            ContNameProperty =
                DependencyProperty.Register(
                                 "ContName",
                                 typeof(string),
                                 typeof(AStorePasswordBox),
                                 new PropertyMetadata(string.Empty));
            PasswordProperty =
                DependencyProperty.Register(
                                 "Password",
                                 typeof(string),
                                 typeof(AStorePasswordBox),
                                 new PropertyMetadata(string.Empty, OnPasswordChanged));
        }

        private static void OnPasswordChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            AStorePasswordBox box = (AStorePasswordBox)d;
            // A null value counts as empty; the TextBox is written only when its text differs, so
            // a change that came from typing is not written back.
            string value = (string)e.NewValue ?? string.Empty;
            if (box.password != null && box.password.Text != value)
            {
                box.password.Text = value;
            }
        }

        public static readonly DependencyProperty ContNameProperty;
        public static readonly DependencyProperty PasswordProperty;
        public static DependencyProperty RefreshProperty;

        public string ContName
        {
            get { return (string)GetValue(ContNameProperty); }
            set { SetValue(ContNameProperty, value); }
        }

        /// <summary>
        /// 密碼
        /// </summary>
        public string Password
        {
            get { return (string) GetValue(PasswordProperty); }
            set
            {
                // OnPasswordChanged pushes the value into the inner TextBox.
                SetValue(PasswordProperty, value);
            }
        }  

        public AStorePasswordBox()
        {
            this.InitializeComponent();
        }

        /// <summary>
        /// Same steps as OnTextChanged, but it runs on key down and so sees the text as it was
        /// before this key.
        /// </summary>
        private void OnKeyDown(object sender, KeyEventArgs e)
        {
            string content = ((TextBox)sender).Text;
            Password = content;
            // The mask is searched for by name among the TextBox's visual descendants.
            TextBlock textBlock = GetDescendantByName(sender as TextBox, "passwordText") as TextBlock;
            if (textBlock != null)
            {
                textBlock.Text = "";
                // One dot per character: the text "abc" gives "●●●".
                for (int i = 0; i < content.Length; i++)
                {
                    textBlock.Text += "●";
                }
            }
        }

        /// <summary>
        /// Depth-first search that checks the element itself first and returns the first element
        /// with the given Name; a child that is not a FrameworkElement ends its branch with null.
        /// </summary>
        public static object GetDescendantByName(object element, string name)
        {
            FrameworkElement ele = element as FrameworkElement;
            if (ele == null)
            {
                return null;
            }
            if (ele.Name == name)
            {
                return element;
            }
            object result = null;
            if (element is FrameworkElement)
            {
                (element as FrameworkElement).ApplyTemplate();
            }
           
            // ApplyTemplate above builds the template's parts, so their children are counted here.
            for (int i = 0; i < VisualTreeHelper.GetChildrenCount(ele); ++i)
            {
               object child = VisualTreeHelper.GetChild(ele, i);            
               result = GetDescendantByName(child, name);
               if (result != null)
               {
                    break;
               }
            }
            return result;
        }

        // 當文字發生變動時
        private void OnTextChanged(object sender, TextChangedEventArgs e)
        {
            string content = ((TextBox)sender).Text;
            Password = content;
            TextBlock textBlock = GetDescendantByName(sender as TextBox, "passwordText") as TextBlock;
            if (textBlock != null)
            {
                textBlock.Text = "";
                for (int i = 0; i < content.Length; i++)
                {
                    textBlock.Text += "●";
                }
            }
        }

        // 當 TextBox 獲得焦點時，設定 TextBox 的輸入法為停用狀態
        private void OnPasswordGotFocus(object sender, RoutedEventArgs e)
        {
            TextBox searchKeyword = sender as TextBox;
            if (searchKeyword != null)
            {
                // With the input method off, text comes from plain key input instead of composed
                // characters.
                InputMethod.SetIsInputMethodEnabled(searchKeyword, false);
            }
        }

        private void Password_IsVisibleChanged(object sender, DependencyPropertyChangedEventArgs e)
        {
            // Any visibility change, whether shown or hidden, clears the typed text and the mask.
            var passwordText = GetDescendantByName(sender as TextBox, "passwordText") as TextBlock;
            (sender as TextBox).Text = string.Empty;
            if (passwordText != null)
            {
                passwordText.Text = string.Empty;
            }
        }
    }
}
