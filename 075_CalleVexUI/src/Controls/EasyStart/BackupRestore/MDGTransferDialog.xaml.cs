using System.Windows;
using System.Windows.Controls;
using System.Windows.Automation;
using System.Resources;

using CalleVex.UI.Common;
using CalleVex.Common.Resources;

namespace CalleVex.UI.Controls.EasyStart.BackupRestore
{
	// 고객이 선택한 전송 컨텐츠, 전송 상태에 대한 UI
	public partial class MDGTransferDialog : UserControl
	{
		public SubFrame _mainSubFrame = null;
		public MDGTransferDialog()
		{
			this.InitializeComponent();
		}
	}
}
