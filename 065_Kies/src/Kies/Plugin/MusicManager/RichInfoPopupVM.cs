/*
 * Holds one song's data row together with the plugin, dispatcher and popup view it was shown with,
 * and exposes the row's title, artist and album columns as text for binding. Disposal clears the
 * row and view references.
 */
using System.Data;
using System.Windows.Threading;
using Kies.Interface.Framework;
using Kies.MVVM;

namespace Kies.Plugin.MusicManager
{
    /// <summary>
    /// The music information popup of one song: the song's row, shown on the popup's dispatcher.
    /// </summary>
    public class RichInfoPopupVM : ViewModelBase
    {
        public DataRowView Item { get; private set; }
        public IPlugin Plugin { get; private set; }
        public Dispatcher Dispatcher { get; private set; }
        public RichInfoPopup View { get; private set; }

        public string Title
        {
            // After disposal the row is null, so each text property gives an empty string instead
            // of throwing. A DBNull column value also prints as empty.
            get { return Item == null ? string.Empty : Item["Title"].ToString(); }
        }

        public string Artist
        {
            get { return Item == null ? string.Empty : Item["Artist"].ToString(); }
        }

        public string Album
        {
            get { return Item == null ? string.Empty : Item["Album"].ToString(); }
        }

        public RichInfoPopupVM(DataRowView item, IPlugin plugin, Dispatcher dispatcher, RichInfoPopup view)
        {
            Item = item;
            Plugin = plugin;
            Dispatcher = dispatcher;
            View = view;
        }

        protected override void OnDispose()
        {
            View = null;
            Item = null;
        }
    }
}
