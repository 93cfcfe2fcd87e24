/*
 * Wraps a TextBox in a user control that exposes the TextBox's text as the Password dependency
 * property and shows a masked copy of it. Typing flows from the inner TextBox through
 * OnTextChanged or OnKeyDown into Password. The same handlers fill a TextBlock named passwordText,
 * found inside the TextBox's visual tree, with the mask. Setting Password from outside flows the
 * other way through OnPasswordChanged. The text and mask are wiped whenever the box's visibility
 * changes, and input methods are turned off while it has focus.
 */
using System.Windows.Controls;
using System.Windows.Input;
using System.Windows.Markup;
using System.Windows.Media;
using System;
using System.Windows;
using CalleVex.UI.Common;

namespace AStoreUI.Controls
{
    public partial class AStorePasswordBox : UserControl
    {
        public static readonly DependencyProperty ContNameProperty = DependencyProperty.Register("ContName", typeof(string), typeof(AStorePasswordBox), new PropertyMetadata(String.Empty));
        public static readonly DependencyProperty PasswordProperty = DependencyProperty.Register("Password", typeof(string), typeof(AStorePasswordBox), new PropertyMetadata(String.Empty, OnPasswordChanged));

        /// <summary>
        /// Copies a new Password into the inner TextBox, turning null into an empty string. The
        /// equality check stops the write when the change came from the TextBox itself, so typing
        /// does not reassign Text. The null check covers calls made before the inner TextBox
        /// exists.
        /// </summary>
        private static void OnPasswordChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            AStorePasswordBox box = (AStorePasswordBox)d;
            string value = (string)e.NewValue ?? String.Empty;
            if (box.password != null && box.password.Text != value)
            {
                box.password.Text = value;
            }
        }

        public string ContName
        {
            get { return (string)GetValue(ContNameProperty); }
            set { SetValue(ContNameProperty, value); }
        }
        public string Password
        {
            get { return (string)GetValue(PasswordProperty); }
            // OnPasswordChanged pushes the value into the inner TextBox.
            set { SetValue(PasswordProperty, value); }
        }
        public static DependencyProperty RefreshProperty;

        public AStorePasswordBox()
        {
            InitializeComponent();
        }

        /// <summary>
        /// Keeps Password and the mask in step on each key press, in the same way as OnTextChanged.
        /// </summary>
        private void OnKeyDown(object sender, KeyEventArgs e)
        {
            string str = ((TextBox)sender).Text;
            Password = str;
            TextBlock textBlock = GetDescendantByName(sender as TextBox, "passwordText") as TextBlock;
            if (textBlock != null)
            {
                textBlock.Text = "";
                // One asterisk per character: the text "abc" yields "***", and an empty text
                // leaves the mask empty.
                for (int i = 0; i < str.Length; i++)
                {
                    textBlock.Text += "*";
                }
            }
        }
        /// <summary>
        /// Depth-first search of the visual tree for the first FrameworkElement with the given
        /// name, starting with the element itself. It returns null when nothing matches or the
        /// start is not a FrameworkElement, so a child that is not a FrameworkElement ends the
        /// search along that branch.
        /// </summary>
        public static object GetDescendantByName(object element, string name)
        {
            FrameworkElement elemAsFE = element as FrameworkElement;
            if (elemAsFE == null)
            {
                return null;
            }
            if (elemAsFE.Name == name)
            {
                return element;
            }
            object itemUI = null;
            // ApplyTemplate builds the templated children first, so a part defined in a control
            // template, such as passwordText, can be found before the control has been laid out.
            if (element is FrameworkElement)
            {
                (element as FrameworkElement).ApplyTemplate();
            }
            for (int i = 0; i < VisualTreeHelper.GetChildrenCount(elemAsFE); i++)
            {
                object obj = VisualTreeHelper.GetChild(elemAsFE, i);
                itemUI = GetDescendantByName(obj, name);
                if (itemUI != null)
                {
                    break;
                }
            }
            return itemUI;
        }
        private void OnTextChanged(object sender, TextChangedEventArgs e)
        {
            string str = ((TextBox)sender).Text;
            Password = str;
            TextBlock textBlock = GetDescendantByName(sender as TextBox, "passwordText") as TextBlock;
            if (textBlock != null)
            {
                textBlock.Text = "";
                for (int i = 0; i < str.Length; i++)
                {
                    textBlock.Text += "*";
                }
            }
        }

        /// <summary>
        /// Turns off the input method editor on the focused TextBox, so no IME composition is
        /// applied to the password text.
        /// </summary>
        private void OnPasswordGotFocus(object sender, RoutedEventArgs e)
        {
            TextBox TempTargetItem = sender as TextBox;
            
            if (TempTargetItem != null)
                InputMethod.SetIsInputMethodEnabled(TempTargetItem, false);
        }

        /// <summary>
        /// Clears both the typed text and the mask whenever the TextBox is shown or hidden, so a
        /// password does not survive the box being hidden and shown again.
        /// </summary>
        private void password_IsVisibleChanged(object sender, DependencyPropertyChangedEventArgs e)
        {
            TextBlock textBlock = GetDescendantByName(sender as TextBox, "passwordText") as TextBlock;
            ((TextBox)sender).Text = string.Empty;
            if (textBlock != null)
            {
                textBlock.Text = string.Empty;
            }
        }
    }
}
