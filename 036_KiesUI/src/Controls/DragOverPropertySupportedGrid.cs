/*
 * A Grid whose IsDragOver property is true while a drag hovers over it and false after the drag
 * leaves or is dropped, so styles or bindings can react to it. The drag handlers are attached on
 * Loaded and detached on Unloaded.
 */
using System.Windows;
using System.Windows.Controls;

namespace Kies.UI.Controls
{
    /// <summary>
    /// IsDragOver 속성을 지원하는 Grid입니다
    /// 이 속성을 활용하여 Visibility를 제어할 경우
    /// Grid에 DragOver Visual을 처리할 수 있습니다
    /// </summary>
    public class DragOverPropertySupportedGrid : Grid
    {
        #region IsDragOver
        public bool IsDragOver
        {
            get { return (bool)GetValue(IsDragOverProperty); }
            set { SetValue(IsDragOverProperty, value); }
        }
        public static DependencyProperty IsDragOverProperty = DependencyProperty.Register("IsDragOver", typeof(bool), typeof(DragOverPropertySupportedGrid), new UIPropertyMetadata(false));
        #endregion

        public DragOverPropertySupportedGrid()
        {
            this.Loaded += new RoutedEventHandler(DragOverPropertySupportedGridView_Loaded);
            this.Unloaded +=new RoutedEventHandler(DragOverPropertySupportedGridView_Unloaded);
        }

        private void DragOverPropertySupportedGridView_Loaded(object sender, RoutedEventArgs e)
        {
            this.DragOver += new DragEventHandler(DragOverPropertySupportedGridView_DragOver);
            this.DragLeave += new DragEventHandler(DragOverPropertySupportedGridView_DragLeave);
            // Drop is registered with handledEventsToo, so the flag is cleared even if a child
            // element marks the drop as handled.
            this.AddHandler(DropEvent, new DragEventHandler(DragOverPropertySupportedGridView_DragLeave), true);
        }

        private void DragOverPropertySupportedGridView_Unloaded(object sender, RoutedEventArgs e)
        {
            // Removal with new delegate instances works because delegates compare equal when their
            // target and method match.
            this.DragOver -= new DragEventHandler(DragOverPropertySupportedGridView_DragOver);
            this.DragLeave -= new DragEventHandler(DragOverPropertySupportedGridView_DragLeave);
            this.RemoveHandler(DropEvent, new DragEventHandler(DragOverPropertySupportedGridView_DragLeave));
        }

        /// <summary>
        /// IsDragOver is set here and cleared on DragLeave or Drop.
        /// </summary>
        private void DragOverPropertySupportedGridView_DragOver(object sender, DragEventArgs e)
        {
            // DragOver repeats during a drag; setting the same value again raises no property
            // change.
            IsDragOver = true;
        }

        private void DragOverPropertySupportedGridView_DragLeave(object sender, DragEventArgs e)
        {
            IsDragOver = false;
        }

    }
}
