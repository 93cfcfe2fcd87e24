/*
 * An observable, serializable collection of server entries, so bindings see additions and
 * removals.
 */
namespace CalleVex.Widget.DLNA.ViewModels
{
    using System;
    using System.Collections.ObjectModel;
    using System.Xml.Serialization;

    [Serializable]
    public class DMSList : ObservableCollection<DMSElement>
    {
        public DMSList()
        {
        }
    }
}
