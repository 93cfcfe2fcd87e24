// Stand-in for Microsoft.Office.Interop.Outlook (Outlook's interop assembly): Outlook itself can't run here.
// A folder with its items; it raises BeforeItemMove before an item leaves it.
using System;

namespace Microsoft.Office.Interop.Outlook
{
    public delegate void MAPIFolderEvents_12_BeforeItemMoveEventHandler(object Item, MAPIFolder MoveTo, ref bool Cancel);

    public class MAPIFolder
    {
        private readonly Items _items = new Items();

        internal MAPIFolder(string storeID)
        {
            StoreID = storeID;
            EntryID = Guid.NewGuid().ToString("N").ToUpperInvariant();
        }

        public string EntryID { get; private set; }
        public string StoreID { get; private set; }

        public Items Items
        {
            get { return _items; }
        }

        public event MAPIFolderEvents_12_BeforeItemMoveEventHandler BeforeItemMove;

        /// <summary>Raises BeforeItemMove; true when no handler cancelled the move.</summary>
        internal bool RaiseBeforeItemMove(object item, MAPIFolder moveTo)
        {
            bool cancel = false;
            if (BeforeItemMove != null)
                BeforeItemMove(item, moveTo, ref cancel);
            return !cancel;
        }
    }
}
