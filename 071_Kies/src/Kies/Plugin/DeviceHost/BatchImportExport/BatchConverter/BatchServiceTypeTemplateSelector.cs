/*
 * Chooses a DataTemplate for an item that is a localized service label string, comparing it in
 * turn against resource texts for phonebook, calendar, task, message, memo, S memo, S note, video,
 * music, photo and S planner. Each match returns the template property set for that service. An
 * unmatched label, or a matched one whose property was never set, yields null.
 */
using System.Windows.Controls;
using System.Windows;
using Kies.Locale.Resources;

namespace Kies.Plugin.DeviceHost.BatchImportExport.BatchConverter
{
    public class BatchServiceTypeTemplateSelector : DataTemplateSelector
    {
        /// <summary>
        /// Each template property is assigned by whoever declares the selector; an unassigned one
        /// stays null and is returned as such.
        /// </summary>
        public DataTemplate ContactTemplate { get; set; }
        public DataTemplate MyTaskTemplate { get; set; }
        public DataTemplate ScheduleTemplate { get; set; }
        public DataTemplate MessageTemplate { get; set; }
        public DataTemplate MemoTemplate { get; set; }
        public DataTemplate SNoteTemplate { get; set; }
        public DataTemplate SmemoTemplate { get; set; }

        public DataTemplate MusicTemplate { get; set; }
        public DataTemplate PhotoTemplate { get; set; }
        public DataTemplate VideoTemplate { get; set; }

        public DataTemplate SPlannerTemplate { get; set; }

        public override DataTemplate SelectTemplate(object item, System.Windows.DependencyObject container)
        {
            DataTemplate t = null;
            // The item must be a string; any other type throws InvalidCastException here.
            string type = (string)item;

            // String equality is exact and case-sensitive against the current resource text, so
            // the item must carry the same localized wording the resources provide.
            if (type == Res.MSG_Phonebook)
            {
                t = this.ContactTemplate;
            }
            else if (type == Res.MNU_Calendar)
            {
                t = this.ScheduleTemplate;
            }
            else if (type == Res.MNU_Task)
            {
                t = this.MyTaskTemplate;
            }
            else if (type == Res.MNU_Message)
            {
                t = this.MessageTemplate;
            }
            else if (type == Res.MNU_Memo)
            {
                t = this.MemoTemplate;
            }
            else if (type == Res.MNU_SMemo)
            {
                t = this.SmemoTemplate;
            }
            else if (type == Res.MNU_SNote)
            {
                t = this.SNoteTemplate;
            }
            else if (type == Res.MNU_Video)
            {
                t = this.VideoTemplate;
            }
            else if (type == Res.MNU_Music)
            {
                t = this.MusicTemplate;
            }
            else if (type == Res.MNU_Photo)
            {
                t = this.PhotoTemplate;
            }
            else if (type == Res.MNU_SPlanner)
            {
                t = this.SPlannerTemplate;
            }

            // Null reaches the caller when no label matched.
            return t;
        }
    }
}
