/*
 * A Canvas subclass whose constructor subscribes the instance's own tunnelling PreviewMouseDown
 * event to a handler defined on the class, so the handler runs before any child element sees the
 * button press.
 */
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;

using CalleVex.Common;

namespace CalleVex.Widget.ImageEditor.CustomCanvas
{
    class ContainerCanvas : Canvas
    {
        ///<summary>
        /// ContainerCanvas 생성자
        ///</summary>
        public ContainerCanvas()
            : base()
        {
            this.PreviewMouseDown += new MouseButtonEventHandler(ContainerCanvas_PreviewMouseDown);
        }


        void ContainerCanvas_PreviewMouseDown(object sender, MouseButtonEventArgs e)
        {
        }
    }
}
