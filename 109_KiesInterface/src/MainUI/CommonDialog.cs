/*
 * Wraps file-open, folder-pick and file-save dialogs behind three interfaces reached through
 * ICommonDialog. The MediaType alias lets callers build filters from EMediaType values instead of
 * raw filter strings.
 */
using MediaType = Kies.Interface.Multimedia.EMediaType;


namespace Kies.Interface.MainUI
{
    /// <summary>
    ///  DeviceManager에서 사용하는 OpenFileDialog를 흉내냄
    /// </summary>
    public interface ICommonDialog
    {
        IOpenFileDialog OpenFileDlg { get; }
        IOpenFolderDialog OpenFolderDlg { get; }
        ISaveFileDialog SaveFileDlg { get; }
    }

    public interface IOpenFileDialog
    {
        string[] FileNames { get; }
        string FileName { get; }
        /// <summary>
        /// On the open dialog Filter is write-only, while ISaveFileDialog.Filter can also be read
        /// back. Code that needs the current filter must keep its own copy.
        /// </summary>
        string Filter { set; }
        string InitialDirectory { get; set; }
        bool IsMultiSelect { get; set; }
        bool ShowDialog();
        /// <summary>
        /// This overload takes the multi-select choice as an argument; the parameterless one relies
        /// on IsMultiSelect as set beforehand.
        /// </summary>
        bool ShowDialog(bool bMultiSelect);
        void SetFilter(MediaType mediaType);
        /// <summary>
        /// The second EMediaType names a type to leave out of the filter built from the first.
        /// ISaveFileDialog.ShowDialog has the same pair of overloads.
        /// </summary>
        void SetFilter(MediaType mediaType, MediaType excludeMediaType);
    }

    public enum FolderDialogType
    {
        TreeView,
        ListView,
    }

    public interface IOpenFolderDialog
    {
        string SelectedPath { get; set; }
        bool ShowNewButton { get; set; }

        /// <summary>
        /// Sets the new-folder button and the starting path in one call. These are the same values
        /// that ShowNewButton and SelectedPath expose.
        /// </summary>
        void Init(bool isNewFolderButton, string selectedPath);
        bool ShowDialog();
        bool IsWindowsVistaOrLater();
    }
    public interface ISaveFileDialog
    {
        string FileName { get; }
        string Filter { get; set; }
        string InitialDirectory { get; set; }
        string DefaultFileName { get; set; }

        bool ShowDialog();
        bool ShowDialog(MediaType mediaType);
        bool ShowDialog(MediaType mediaType, MediaType excludeMediaType);
    }
}
