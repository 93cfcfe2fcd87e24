/*
 * Preview tile for a stage that shows a name and an image and holds a stage number, which stays -1
 * until set.
 */
using System.Windows;
using System.Windows.Controls;
using System.Windows.Media.Animation;

namespace CalleVex.MainStage
{
    /// <summary>
    /// StagePreview.xaml에 대한 상호 작용 논리
    /// </summary>
    public partial class StagePreview
    {
        private int _stageNumber = -1;
        public int StageNumber
        {
            set { _stageNumber = value; }
            get { return _stageNumber; }
        }

        public string StageName
        {
            set { ui_tbkStageName.Text = value; }
        }

        public Image StageImage
        {
            // Copies only the Source of the given Image; a null Image throws.
            set { ui_imgPreview.Source = value.Source; }
        }
        public StagePreview()
        {
            InitializeComponent();
        }
    }
}
