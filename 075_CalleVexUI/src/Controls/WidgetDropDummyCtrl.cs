/*
 * Registers its own type as the default style key, so the control draws with whatever style is
 * keyed to WidgetDropDummyCtrl.
 */
using System.Windows;
using System.Windows.Controls;

namespace CalleVex.UI.Controls
{
    #region WidgetDropDummyCtrl

    public class WidgetDropDummyCtrl : Control
    {
        static WidgetDropDummyCtrl()
        {
            DefaultStyleKeyProperty.OverrideMetadata(typeof(WidgetDropDummyCtrl), new FrameworkPropertyMetadata(typeof(WidgetDropDummyCtrl)));
        }
    }

    #endregion
}
