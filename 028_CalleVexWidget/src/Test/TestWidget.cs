/*
 * Test widget that turns off priority loading and sets its title and icon; its sub-frame setup
 * puts a TestWidgetMainWindow inside a BigSubFrame as the main sub-frame.
 */
using System.Windows;
using CalleVex.UI.Controls;


namespace CalleVex.Widget.Test
{
    public class TestWidget : WidgetBase
    {
        public TestWidget()
        {
            IsPriorityLoadWidget = false;
            Title = "Test WidgetSubFrame";
            WidgetIconUri = "pack://application:,,,/CalleVex.Widget.Test;component/Images/widget_icon_test.png";

        }

        public override void InitializeSubFrame()
        {
            base.InitializeSubFrame();

            // Runs after the base setup, and reuses the Title set by the constructor.
            MainSubFrame = new BigSubFrame(new TestWidgetMainWindow(), Title);
        }

    }
}
