using System.Windows.Controls;

namespace CalleVex.Widget.VideoEditor.Pannels
{
    /// <summary>
    /// The editor's transition pop-up layer over its panels: it knows its editor and keeps the
    /// default transition time (in seconds) that the editor reads from its settings at start.
    /// </summary>
    public class UserPopUpCtrl : UserControl
    {
        private MovieBase main;
        private int defaultTime;

        public MovieBase Main
        {
            set { this.main = value; }
        }

        public void SetDefaultTime(int time)
        {
            this.defaultTime = time;
        }
    }
}
