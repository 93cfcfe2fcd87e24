/*
 * Defines the file-browser commands (copy, cut, paste, delete, rename, new folder, transfers,
 * refresh, selection, properties and arrow moves) as static shared objects. The static constructor
 * builds each command once from localized display text in Res, a command name, the owner type and
 * a gesture collection. The read-only static properties then hand out those same instances. Views
 * bind to these properties and register CommandBindings for them, and handlers registered for an
 * instance respond only to that instance.
 */
using System.Windows;
using System.Windows.Input;

using CalleVex.Common.Resources;

namespace CalleVex.UI.Common
{
    public class FSCommands
    {
        /// <summary>
        /// Backing fields for the commands. They are assigned only in the static constructor and
        /// never replaced, so each property returns one shared instance for the life of the
        /// process.
        /// </summary>
        private static RoutedUICommand _copy;
        private static RoutedUICommand _cut;
        private static RoutedUICommand _paste;
        private static RoutedUICommand _delete;
        private static RoutedUICommand _rename;
        private static RoutedUICommand _newfolder;
        private static RoutedUICommand _toweb;
        private static RoutedUICommand _todevice;
        private static RoutedUICommand _refresh;
        private static RoutedUICommand _selectall;
        private static RoutedUICommand _unselectall;
        private static RoutedUICommand _property;
        private static RoutedUICommand _uparrow;
        private static RoutedUICommand _downarrow;
        private static RoutedUICommand _belltodevice;


        /// <summary>
        /// Instances carry no state and every member is static, so no instance is needed to use the
        /// commands.
        /// </summary>
        public FSCommands() 
        { 
        }

        /// <summary>
        /// Runs once, before the first access to any static member, so the fields are filled by the
        /// time a property is read. Each block creates a new InputGestureCollection, adds one
        /// KeyGesture and passes the collection to the RoutedUICommand constructor. The
        /// KeyGesture's third argument is only the shortcut text displayed for the command.
        /// </summary>
        static FSCommands()
        {
            InputGestureCollection copyGestures = new InputGestureCollection();
            copyGestures.Add(new KeyGesture(Key.C, ModifierKeys.Control, "Ctrl+C"));
            // The first argument is localized display text from Res. The second is the command
            // Name, which stays the same in every language.
            _copy = new RoutedUICommand(Res.CMN_Copy, "Copy", typeof(FSCommands), copyGestures);

            InputGestureCollection cutGestures = new InputGestureCollection();
            cutGestures.Add(new KeyGesture(Key.X, ModifierKeys.Control, "Ctrl+X"));
            _cut = new RoutedUICommand(Res.CMN_Cut, "Cut", typeof(FSCommands), cutGestures);

            InputGestureCollection pasteGestures = new InputGestureCollection();
            pasteGestures.Add(new KeyGesture(Key.V, ModifierKeys.Control, "Ctrl+V"));
            _paste = new RoutedUICommand(Res.CMN_Paste, "Paste", typeof(FSCommands), pasteGestures);

            InputGestureCollection deleteGestures = new InputGestureCollection();
            // Delete, Rename and Refresh use a bare key with ModifierKeys.None rather than a Ctrl
            // combination.
            deleteGestures.Add(new KeyGesture(Key.Delete, ModifierKeys.None, "Del"));
            _delete = new RoutedUICommand(Res.CMN_Delete, "Delete", typeof(FSCommands), deleteGestures);

            InputGestureCollection renameGestures = new InputGestureCollection();
            renameGestures.Add(new KeyGesture(Key.F2, ModifierKeys.None, "F2"));
            _rename = new RoutedUICommand(Res.CMN_Rename, "Rename", typeof(FSCommands), renameGestures);

            InputGestureCollection newFolderGestures = new InputGestureCollection();
            // New folder is bound to Ctrl+F, and Property further down to Ctrl+P.
            newFolderGestures.Add(new KeyGesture(Key.F, ModifierKeys.Control, "Ctrl+F"));
            _newfolder = new RoutedUICommand(Res.SBR_NewFolder, "NewFolder", typeof(FSCommands), newFolderGestures);

            InputGestureCollection toWebGestures = new InputGestureCollection();
            // The transfer commands, UnSelectAll and the arrow commands get a gesture with
            // Key.None, no modifiers and an empty display string, so they carry no real key
            // combination and show no shortcut text.
            toWebGestures.Add(new KeyGesture(Key.None, ModifierKeys.None, ""));
            _toweb = new RoutedUICommand(Res.CTM_ToWebTransfer, "ToWeb", typeof(FSCommands), toWebGestures);

            InputGestureCollection toDeviceGestures = new InputGestureCollection();
            toDeviceGestures.Add(new KeyGesture(Key.None, ModifierKeys.None, ""));
            _todevice = new RoutedUICommand(Res.CTM_DeviceTransfer, "ToDevice", typeof(FSCommands), toDeviceGestures);

            InputGestureCollection refreshGestures = new InputGestureCollection();
            refreshGestures.Add(new KeyGesture(Key.F5, ModifierKeys.None, "F5"));
            _refresh = new RoutedUICommand(Res.SBR_Refresh, "Refresh", typeof(FSCommands), refreshGestures);

            InputGestureCollection selectallGestures = new InputGestureCollection();
            selectallGestures.Add(new KeyGesture(Key.A, ModifierKeys.Control, "Ctrl+A"));
            _selectall = new RoutedUICommand(Res.SBR_SelectAll, "SelectAll", typeof(FSCommands), selectallGestures);

            InputGestureCollection unselectallGestures = new InputGestureCollection();
            unselectallGestures.Add(new KeyGesture(Key.None, ModifierKeys.None, ""));
            _unselectall = new RoutedUICommand(Res.SBR_UnselectAll, "UnSelectAll", typeof(FSCommands), unselectallGestures);

            InputGestureCollection propertyGestures = new InputGestureCollection();
            propertyGestures.Add(new KeyGesture(Key.P, ModifierKeys.Control, "Ctrl+P"));
            _property = new RoutedUICommand(Res.SBR_Property, "Property", typeof(FSCommands), propertyGestures);

            InputGestureCollection upArrowGestures = new InputGestureCollection();
            upArrowGestures.Add(new KeyGesture(Key.None, ModifierKeys.None, ""));
            // UpArrow and DownArrow take literal text rather than a Res entry, so their display
            // text stays the same in every language.
            _uparrow = new RoutedUICommand("Up", "UpArrow", typeof(FSCommands), upArrowGestures);

            InputGestureCollection downArrowGestures = new InputGestureCollection();
            downArrowGestures.Add(new KeyGesture(Key.None, ModifierKeys.None, ""));
            _downarrow = new RoutedUICommand("Down", "DownArrow", typeof(FSCommands), downArrowGestures);

            InputGestureCollection belltodeviceGestures = new InputGestureCollection();
            belltodeviceGestures.Add(new KeyGesture(Key.None, ModifierKeys.None, ""));
            _belltodevice = new RoutedUICommand(Res.CMN_BellToPhone, "BellToPhone", typeof(FSCommands), toDeviceGestures);
        }

        //* Commands

        public static RoutedUICommand Copy
        {
            // Each getter returns the field filled by the static constructor. There are no
            // setters, so callers cannot swap a command for another instance.
            get { return _copy; }
        }

        public static RoutedUICommand Cut
        {
            get { return _cut; }
        }

        public static RoutedUICommand Paste
        {
            get { return _paste; }
        }

        public static RoutedUICommand Delete
        {
            get { return _delete; }
        }

        public static RoutedUICommand Rename
        {
            get { return _rename; }
        }

        public static RoutedUICommand NewFolder
        {
            get { return _newfolder; }
        }

        public static RoutedUICommand ToWeb
        {
            get { return _toweb; }
        }

        public static RoutedUICommand ToDevice
        {
            get { return _todevice; }
        }

        public static RoutedUICommand Refresh
        {
            get { return _refresh; }
        }

        public static RoutedUICommand SelectAll
        {
            get { return _selectall; }
        }

        public static RoutedUICommand UnSelectAll
        {
            get { return _unselectall; }
        }

        public static RoutedUICommand Property
        {
            get { return _property; }
        }

        public static RoutedUICommand UpArrow
        {
            get { return _uparrow; }
        }

        public static RoutedUICommand DownArrow
        {
            get { return _downarrow; }
        }

        public static RoutedUICommand BellToDevice
        {
            get { return _belltodevice; }
        }
        

    }
}
