using System.Windows.Controls;
using System.Windows.Interop;
using CalleVex.Media;
using System.Windows;

namespace CalleVex.Widget.ContentsManager
{
    /// <summary>
    /// Music Update Result Description Area
    /// AMG 음악 정보 업데이트 결과창의 우측(XXX 앨범〉아트워트 경로 : 음악 파일 경로','일부 AMG 데이터는 음악 파일에 저장되지 않음' 부분)
    /// </summary>
    public partial class MusicInfoAreaTextDescription : UserControl
    {
        #region property
        private string _description;
        /// <summary>
        /// Setting the text refreshes the displayed review at once. A null value shows an empty
        /// text block.
        /// </summary>
        public string Description
        {
            get { return _description; }
            set
            {
                _description = value;
                Refresh();
            }
        }
        #endregion

        #region constructor
        public MusicInfoAreaTextDescription()
        {
            InitializeComponent();
        }
        #endregion

        #region method
        public void Refresh()
        {
            ui_tbkReview.Text = _description;
        }
        #endregion
    }
}
