/*
 * Supplies a list box item whose control template is expected to carry a model name text block, a
 * device icon image and a phone number text block; once the template is applied, the named parts
 * are looked up and kept in private fields.
 */
using System;
using System.Windows;
using System.Windows.Controls;

namespace CalleVex.UI.Controls
{
    [TemplatePart(Name = "PART_tbkModelName", Type = typeof(TextBlock))]
    [TemplatePart(Name = "PART_imgDeviceIcon", Type = typeof(Image))]
    [TemplatePart(Name = "PART_tbkPhoneNumber", Type = typeof(TextBlock))]
    public class DeviceListBoxItem : System.Windows.Controls.ListBoxItem
    {
        private Image ui_imgDeviceIcon;
        private TextBlock ui_tbkPhoneNumber;
        private TextBlock ui_tbkModelName;

        public System.Windows.Controls.Image DeviceIcon
        {
            get;
            set;
        }

        public string PhoneNumber
        {
            get;
            set;
        }
        public string ModelName
        {
            get;
            set;
        }
        public override void OnApplyTemplate()
        {
            base.OnApplyTemplate();
            // An absent or differently typed part leaves its field null, because the as cast
            // returns null instead of throwing.
            this.ui_imgDeviceIcon = base.Template.FindName("PART_imgDeviceIcon", this) as Image;
            this.ui_tbkPhoneNumber = base.Template.FindName("PART_tbkPhoneNumber", this) as TextBlock;
            this.ui_tbkModelName = base.Template.FindName("PART_tbkModelName", this) as TextBlock;
        }
    }
}
