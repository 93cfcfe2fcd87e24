/*
 * Sets up contact change tracking when the Outlook add-in starts. It creates the log folder,
 * subscribes to the add, change, remove and before-move events of the default contacts folder, and
 * creates two deferred action managers, one for updates and one for deletes. It then starts two
 * one-minute timers and records in the registry that the add-in started. The folder and its Items
 * collection are kept in fields so that their event subscriptions stay attached for the add-in's
 * lifetime.
 */
using System;
using System.IO;
using Microsoft.Office.Interop.Outlook;
using Microsoft.Win32;

namespace OutlookAddInNet4
{
    public partial class ThisAddIn
    {
        // Read by the suite's Outlook sync (AddInStarted, IsFirstSync, OutlookSyncDate).
        private string _root = @"HKEY_CURRENT_USER\Software\Quavilor\Kies2.0\OutlookAddIn";

        // The logs of created, updated and deleted contacts that the suite's Outlook sync reads.
        private static string _sLogFileRoot = Path.Combine(Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.Personal), "Quavilor"), "Kies");
        private string _sFileNameC = Path.Combine(_sLogFileRoot, "KiesOLCreateList.txt");
        private string _sFileNameU = Path.Combine(_sLogFileRoot, "KiesOLUpdateList.txt");
        private string _sFileNameD = Path.Combine(_sLogFileRoot, "KiesOLDeleteList.txt");
        private string[] _sSplit = { "%SYNBRK%" };

        private MAPIFolder _contactFolder = null;
        private Items _contactItems = null;
        private DifferdActionManager _updateAction = null;
        private DifferdActionManager _deleteAction = null;
        private System.Windows.Forms.Timer _timer = null;
        private System.Windows.Forms.Timer _AddBugFixTimer = null;

        private void ThisAddIn_Startup(object sender, System.EventArgs e)
        {
            // CreateDirectory does nothing when the folder already exists. Creating it first keeps
            // later writes of the three log files from failing on a missing folder.
            Directory.CreateDirectory(_sLogFileRoot);

            _contactFolder = this.Application.GetNamespace("MAPI").GetDefaultFolder(OlDefaultFolders.olFolderContacts);
            _contactItems = _contactFolder.Items;
            _contactItems.ItemAdd += new ItemsEvents_ItemAddEventHandler(ContactItems_ItemAdd);
            _contactItems.ItemChange += new ItemsEvents_ItemChangeEventHandler(ContactItems_ItemChange);
            _contactItems.ItemRemove += new ItemsEvents_ItemRemoveEventHandler(ContactItems_ItemRemove);
            _contactFolder.BeforeItemMove += new MAPIFolderEvents_12_BeforeItemMoveEventHandler(_contactFolder_BeforeItemMove);

            _updateAction = new DifferdActionManager(300, DifferdUpdateActionHandler);
            _deleteAction = new DifferdActionManager(300, DifferdDeleteActionHandler);

            _timer = new System.Windows.Forms.Timer();
            // 60000 ms makes each timer tick once a minute, and a Forms timer raises Tick through
            // the UI thread's message loop.
            _timer.Interval = 60000;
            _timer.Tick += new EventHandler(_timer_Tick);
            _timer.Start();

            _AddBugFixTimer = new System.Windows.Forms.Timer();
            _AddBugFixTimer.Interval = 60000;
            _AddBugFixTimer.Tick += new EventHandler(_AddBugFixTimer_Tick);
            _AddBugFixTimer.Start();

            Registry.SetValue(_root, "AddInStarted", 1, RegistryValueKind.DWord);
        }
    }
}
