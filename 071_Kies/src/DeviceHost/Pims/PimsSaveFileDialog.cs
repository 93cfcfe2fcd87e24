using System.Windows.Forms;

namespace DeviceHost.Pims
{
    /// <summary>
    /// The save-file dialog of the PIMS exports (calendar, memo, diary, timetable files): the
    /// file chosen, and the password the saved file is protected with (empty: not protected).
    /// It asks for no password itself, so Password stays as set.
    /// </summary>
    public class PimsSaveFileDialog
    {
        private readonly SaveFileDialog _dialog = new SaveFileDialog();

        public PimsSaveFileDialog()
        {
            this.Password = string.Empty;
            _dialog.OverwritePrompt = true;
            _dialog.AddExtension = true;
        }

        public string Filter
        {
            get { return _dialog.Filter; }
            set { _dialog.Filter = value; }
        }

        public string DefaultExt
        {
            get { return _dialog.DefaultExt; }
            set { _dialog.DefaultExt = value; }
        }

        public string InitialDirectory
        {
            get { return _dialog.InitialDirectory; }
            set { _dialog.InitialDirectory = value; }
        }

        public string FileName
        {
            get { return _dialog.FileName; }
            set { _dialog.FileName = value; }
        }

        public string Password { get; set; }

        public DialogResult ShowDialog()
        {
            return _dialog.ShowDialog();
        }
    }
}
