/*
 * Picks a file-bin item's template from its Trans value. Clips with no transition get
 * "ThumbFileBinItem", and all others get "ThumbFileBinEmptyItem".
 */
using System.Windows;
using System.Windows.Controls;

namespace CalleVex.Widget.VideoEditor.Pannels
{
    public class FileBinTemplateSelector : DataTemplateSelector
    {
        public override DataTemplate SelectTemplate(object item, DependencyObject container)
        {
            // A null item gets no template.
            if (item == null)
                return null;
            ClipData Clip = item as ClipData;
            FrameworkElement elemnt = container as FrameworkElement;
            if (Clip.Trans == (int)ETransition.None)
            {
                // FindResource searches upward from the container through its ancestors to
                // application resources, and throws if the key is absent.
                return elemnt.FindResource("ThumbFileBinItem") as DataTemplate;

            }
            else
            {
                return elemnt.FindResource("ThumbFileBinEmptyItem") as DataTemplate;

            }
        }
    }
}
