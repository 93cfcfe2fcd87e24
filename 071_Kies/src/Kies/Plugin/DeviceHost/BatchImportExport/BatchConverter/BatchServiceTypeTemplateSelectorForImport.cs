/*
 * Splits items into two template groups: the video, music, photo and S note labels get
 * MultimediaTemplate, and every other string, including unknown ones, gets PimsTemplate.
 */
using System.Windows;
using System.Windows.Controls;
using Kies.Locale.Resources;

namespace Kies.Plugin.DeviceHost.BatchImportExport.BatchConverter
{
    public class BatchServiceTypeTemplateSelectorForImport : DataTemplateSelector
    {
        public DataTemplate PimsTemplate { get; set; }
        public DataTemplate MultimediaTemplate { get; set; }

        public override DataTemplate SelectTemplate(object item, System.Windows.DependencyObject container)
        {
            DataTemplate t = null;
            // A non-string item throws InvalidCastException on this cast.
            string type = (string)item;

            if (
                (type == Res.MNU_Video) ||
                (type == Res.MNU_Music) ||
                (type == Res.MNU_Photo) ||
                (type == Res.MNU_SNote)
               )
            {
                t = this.MultimediaTemplate;
            }
            else
            {
                // This is the fallback for every label not listed above, not only PIM labels.
                t = this.PimsTemplate;
            }

            return t;
        }


    }
}
