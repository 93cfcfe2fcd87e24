/*
 * Shows a text string in a TextBlock named ui_tbkWarningMessage inside a Grid named
 * ui_grdWarningMsgRoot, finding both by name in the visual tree. The text is written when Message
 * changes to a non-empty value and once more on the first Loaded, which covers a value set before
 * the template existed.
 */
using System.Windows;
using System.Windows.Controls;
using Kies.UI.Util;

namespace Kies.Plugin.AStore.Views.Controls
{
    public class WarningMsgControl : Control
    {
        public static readonly DependencyProperty MessageProperty =
            DependencyProperty.Register(
                "Message",
                typeof(string),
                typeof(WarningMsgControl),
                new PropertyMetadata(string.Empty, OnMessageChanged));

        private static void OnMessageChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            // Null or empty values skip the update, so clearing Message leaves the previous text
            // on screen.
            if (e.NewValue == null || e.NewValue.ToString() == string.Empty)
                return;
            ((WarningMsgControl)d).OnMessageSetting(e.NewValue.ToString());
        }

        public string Message
        {
            get { return (string)GetValue(MessageProperty); }
            set { SetValue(MessageProperty, value); }
        }

        public WarningMsgControl()
        {
            Loaded += WarningMsgControl_Loaded;
        }

        static WarningMsgControl()
        {
            // Points WPF at the implicit style keyed by this type, which supplies the template
            // with the named elements.
            DefaultStyleKeyProperty.OverrideMetadata(typeof(WarningMsgControl), new FrameworkPropertyMetadata(typeof(WarningMsgControl)));
        }

        public override void OnApplyTemplate()
        {
            base.OnApplyTemplate();
        }

        private void OnMessageSetting(string message)
        {
            // Looks for the Grid first and then for the TextBlock inside it. If either is missing,
            // for example before the template is applied, nothing is written.
            var wrmControl = VisualTreeSearch.GetDescendantByName(this, "ui_grdWarningMsgRoot") as Grid;
            var tb = VisualTreeSearch.GetDescendantByName(wrmControl, "ui_tbkWarningMessage") as TextBlock;

            if (wrmControl is Grid && tb is TextBlock)
            {
                tb.Text = this.Message;
            }
        }

        private void WarningMsgControl_Loaded(object sender, RoutedEventArgs e)
        {
            // Unsubscribes so that only the first Loaded writes the text again.
            this.Loaded -= WarningMsgControl_Loaded;

            OnMessageSetting(Message);
        }
    }
}
