/*
 * A templated control that shows Message and SubMessage only when the string ItemsCount equals
 * "0", and collapses itself for any other count. An optional error icon is shown or hidden
 * according to IconType. Changing ItemsCount runs OnMessageView through the property-changed
 * callback, and OnApplyTemplate runs it again because the named template parts do not exist before
 * the template is applied. OnMessageView finds its image and text blocks by name in the visual
 * tree and changes nothing unless all three are present.
 */
namespace Kies.Plugin.AStore.Views.Controls
{
    using System;
    using System.Windows;
    using System.Windows.Controls;
    using Kies.Plugin.AStore.Controllers;
    using Kies.UI.Util;

    public class EmptyMessageControl : Control
    {
        #region Dependency Property
        /// <summary>
        /// The count is kept as text, not as a number; OnMessageView compares its trimmed value
        /// against "0".
        /// </summary>
        public static readonly DependencyProperty ItemsCountProperty = DependencyProperty.Register("ItemsCount", typeof(string), typeof(EmptyMessageControl), new PropertyMetadata(string.Empty, new PropertyChangedCallback(EmptyMessageControl.ItemCountPropertyChanged)));
        /// <summary>
        /// The default value None keeps the icon collapsed.
        /// </summary>
        public static readonly DependencyProperty IconTypeProperty = DependencyProperty.Register("IconType", typeof(EmptyMsgCtrlIconType), typeof(EmptyMessageControl), new PropertyMetadata(EmptyMsgCtrlIconType.None));

        public static readonly DependencyProperty MessageProperty = DependencyProperty.Register("Message", typeof(string), typeof(EmptyMessageControl), new PropertyMetadata(string.Empty));
        public static readonly DependencyProperty SubMessageProperty = DependencyProperty.Register("SubMessage", typeof(string), typeof(EmptyMessageControl), new PropertyMetadata(string.Empty));
        #endregion
        #region Properties
        public string ItemsCount
        {
            get { return (string)this.GetValue(ItemsCountProperty); }
            set { this.SetValue(ItemsCountProperty, value); }
        }

        public EmptyMsgCtrlIconType IconType
        {
            get { return (EmptyMsgCtrlIconType)this.GetValue(IconTypeProperty); }
            set { this.SetValue(IconTypeProperty, value); }
        }

        public string Message
        {
            get { return (string)this.GetValue(MessageProperty); }
            set { this.SetValue(MessageProperty, value); }
        }

        public string SubMessage
        {
            get { return (string)this.GetValue(SubMessageProperty); }
            set { this.SetValue(SubMessageProperty, value); }
        }
        #endregion
        #region Default Style

        /// <summary>
        /// Points the default style key at this type, so the control's look and its named parts
        /// come from the style keyed to EmptyMessageControl.
        /// </summary>
        static EmptyMessageControl()
        {
            DefaultStyleKeyProperty.OverrideMetadata(typeof(EmptyMessageControl), new FrameworkPropertyMetadata(typeof(EmptyMessageControl)));
        }

        #endregion

        /// <summary>
        /// Applies a count that was set before the template existed, since the callback at that
        /// time could not find any parts.
        /// </summary>
        public override void OnApplyTemplate()
        {
            base.OnApplyTemplate();
            if (!string.IsNullOrEmpty(this.ItemsCount))
            {
                this.OnMessageView(this.ItemsCount);
            }
        }

        private static void ItemCountPropertyChanged(DependencyObject sender, DependencyPropertyChangedEventArgs e)
        {
            EmptyMessageControl customEmptyMessageControl = sender as EmptyMessageControl;
            if (customEmptyMessageControl != null)
            {
                // A null or empty value, or a value equal to the old one, collapses the control
                // without touching its texts; for example, changing ItemsCount from "3" to ""
                // hides it.
                if (e.NewValue == e.OldValue || e.NewValue == null || e.NewValue.ToString() == string.Empty)
                {
                    customEmptyMessageControl.Visibility = Visibility.Collapsed;
                    return;
                }

                customEmptyMessageControl.OnMessageView(e.NewValue.ToString());
            }
        }

        private void OnMessageView(string itemCount)
        {
            // All three parts are looked up by name below this control and must all be found
            // before anything is changed.
            Image    imgError      = VisualTreeSearch.GetDescendantByName(this, "ui_imgError")      as Image;
            TextBlock tbkMessage   = VisualTreeSearch.GetDescendantByName(this, "ui_tbkMessage")   as TextBlock;
            TextBlock tbkSubMessage = VisualTreeSearch.GetDescendantByName(this, "ui_tbkSubMessage") as TextBlock;

            if (imgError != null && tbkMessage != null && tbkSubMessage != null)
            {
                // Show adds the icon next to the texts, Only shows the icon and collapses both
                // text blocks, and any other value hides the icon.
                if (IconType == EmptyMsgCtrlIconType.Show)
                {
                    imgError.Visibility = Visibility.Visible;
                }
                else if (IconType == EmptyMsgCtrlIconType.Only)
                {
                    imgError.Visibility = Visibility.Visible;
                    tbkMessage.Visibility = Visibility.Collapsed;
                    tbkSubMessage.Visibility = Visibility.Collapsed;
                }
                else
                {
                    imgError.Visibility = Visibility.Collapsed;
                }

                // A null or empty count still updates the icon but returns before the texts or the
                // control's own visibility are changed.
                if (string.IsNullOrEmpty(itemCount))
                {
                    return;
                }

                // A count of " 0 " trims to "0" and shows the messages; "5" or "00" clears both
                // texts and collapses the control.
                if (itemCount.Trim().Equals("0"))
                {
                    tbkMessage.Text = Message;
                    tbkSubMessage.Text = SubMessage;
                    this.Visibility = Visibility.Visible;
                }
                else
                {
                    tbkMessage.Text = string.Empty;
                    tbkSubMessage.Text = string.Empty;
                    this.Visibility = Visibility.Collapsed;
                }
            }
        }
    }
}
