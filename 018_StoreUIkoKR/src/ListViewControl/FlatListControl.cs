using System.Windows;
using System.Windows.Controls;
using System.Windows.Media;
using StoreUI_ko_KR.Common;

namespace StoreUI_ko_KR.ListViewControl
{
    /// <summary>
    /// A ListView that applies the FlatListView styles after initialisation unless PRIVINIXIsGeneral is
    /// set. It always uses ListItemControl for its item containers.
    /// </summary>
    public class FlatListControl : ListView
    {
        #region public property
        public static readonly DependencyProperty PRIVINIXIsDragDropProperty = DependencyProperty.RegisterAttached("PRIVINIXIsDragDrop", typeof(bool), typeof(FlatListControl), new UIPropertyMetadata(false));
        public bool PRIVINIXIsDragDrop
        {
            get { return (bool)GetValue(PRIVINIXIsDragDropProperty); }
            set { SetValue(PRIVINIXIsDragDropProperty, value); }
        }

        public static readonly DependencyProperty PRIVINIXIsGeneralProperty = DependencyProperty.RegisterAttached("PRIVINIXIsGeneral", typeof(bool), typeof(FlatListControl), new UIPropertyMetadata(false));
        public bool PRIVINIXIsGeneral
        {
            get { return (bool)GetValue(PRIVINIXIsGeneralProperty); }
            set { SetValue(PRIVINIXIsGeneralProperty, value); }
        }
        #endregion

        #region override event
        protected override void OnRender(DrawingContext drawingContext)
        {
            base.OnRender(drawingContext);

            // Resets the layout manager's shared mouse-down flag after each render.
            ListViewLayoutManager.IsMouseLeftButtonDown = false;
        }

        public override void EndInit()
        {
            base.EndInit();
            // Styling waits for EndInit so that properties set in XAML, including PRIVINIXIsGeneral
            // and PRIVINIXIsDragDrop, are already applied.
            if(!PRIVINIXIsGeneral) SetStyleFlatListControl(PRIVINIXIsDragDrop);
        }

        private void SetStyleFlatListControl(bool isDragDrop)
        {
            this.Style = TryFindResource("FlatListView") as Style;
            Style itemStyle = TryFindResource("FlatListViewItem") as Style;
            // Without drag and drop, the first setter of the item style is left out of a copy of it.
            // This depends on the setter order in the FlatListViewItem resource.
            if(!isDragDrop)
            {
                Style copy = new Style(itemStyle.TargetType, itemStyle.BasedOn);
                for (int i = 1; i < itemStyle.Setters.Count; i++) copy.Setters.Add(itemStyle.Setters[i]);
                foreach (TriggerBase trigger in itemStyle.Triggers) copy.Triggers.Add(trigger);
                copy.Resources = itemStyle.Resources;
                itemStyle = copy;
            }
            this.ItemContainerStyle = itemStyle;

            // View must be a GridView at this point.
            GridView gridView = View as GridView;
            gridView.ColumnHeaderContainerStyle = TryFindResource("FlatListGridViewColumnHeader") as Style;

            this.SetValue(ListViewLayoutManager.EnabledProperty, true);
            this.UpdateLayout();
        }

        protected override DependencyObject GetContainerForItemOverride()
        {
            return new ListItemControl();
        }

        #endregion
    }
}
