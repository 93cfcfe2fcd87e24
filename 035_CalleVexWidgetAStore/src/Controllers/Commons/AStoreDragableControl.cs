/*
 * A ContentControl subclass with no members; its constructor only calls the base.
 */
using System.Windows;
using System.Windows.Controls;


namespace CalleVex.Widget.AStore.Controllers.Commons
{
    public class AStoreDragableControl : ContentControl
    {
        public AStoreDragableControl()
            :base()
        {

        }
    }
}
