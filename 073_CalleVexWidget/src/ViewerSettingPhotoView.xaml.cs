/*
 * Page that shows the image viewer's fill mode and close-navigation option and copies them to and
 * from the registry under one widget key. Instance is created on first access, and each
 * constructor call also replaces it. ReadFromRegistry fills the controls and WriteToRegistry
 * stores them; the combo box order links the two.
 */
using System.Windows;
using System.Windows.Controls;
using CalleVex.Common.Resources;
using CalleVex.Common.Util;

namespace CalleVex.Widget
{
	/// <summary>
	/// ViewerSettingPhotoView.xaml에 대한 상호 작용 논리
	/// </summary>
	public partial class ViewerSettingPhotoView : Page
	{
		private static ViewerSettingPhotoView _instance;
		public static ViewerSettingPhotoView Instance
		{
			get
			{
				if (_instance == null)
				{
					_instance = new ViewerSettingPhotoView();
				}
				return _instance;
			}
			set
			{
				_instance = value;
			}
		}

		private readonly string _RegistryKey = "\\Widgets\\CalleVex.Widget.ImageViewer.ImageViewerWidget";

		public ViewerSettingPhotoView()
		{
			this.InitializeComponent();

			// cbb Item 선언
			ui_cbbImageFill.Items.Clear();
			// The item order is the index mapping used by both registry methods: 0 fit in window,
			// 1 100 percent size, 2 expand to full window.
			ui_cbbImageFill.Items.Add(Res.IVW_FitImage1);
			ui_cbbImageFill.Items.Add(Res.IVW_FitImage2);
			ui_cbbImageFill.Items.Add(Res.IVW_FitImage3);

			ui_cbxNaviCloseFitImg.IsChecked = false;

			_instance = this;
		}

		/// <summary>
		/// 저장된 레지스트리로 부터 값을 읽어옵니다.
		/// </summary>
		/// <remarks>
		/// 최초의 값을 읽어오기 위해 사용함
		/// </remarks>
		public void ReadFromRegistry()
		{
			switch (RegistryManager.GetImageViewType(_RegistryKey))
			{
				case RegistryManager.ImageViewerViewType.FitInWindows:
					ui_cbbImageFill.SelectedIndex = 0;
					break;
				case RegistryManager.ImageViewerViewType.View100PercentSize:
					ui_cbbImageFill.SelectedIndex = 1;
					break;
				case RegistryManager.ImageViewerViewType.ExpandToFullWindow:
					ui_cbbImageFill.SelectedIndex = 2;
					break;
				// Any other stored value leaves the current selection unchanged.
				default:
					break;
			}
			ui_cbxNaviCloseFitImg.IsChecked = RegistryManager.IsImageFitCloseNavi(_RegistryKey);
		}

		/// <summary>
		/// 레지스트리에 값을 저장
		/// </summary>
		/// <remarks> 인스턴스의 값을 레지스트리에 저장함</remarks>
		public void WriteToRegistry()
		{
			// With no selection FitInWindows is stored; otherwise the index is cast straight to
			// the enum, so index 1 becomes the member whose value is 1.
			if (ui_cbbImageFill.SelectedIndex == -1)
			{
				RegistryManager.SetImageViewType(_RegistryKey, RegistryManager.ImageViewerViewType.FitInWindows);
			}
			else
			{
				RegistryManager.SetImageViewType(_RegistryKey, (RegistryManager.ImageViewerViewType)ui_cbbImageFill.SelectedIndex);
			}
			RegistryManager.SetIsImageFitCloseNavi(_RegistryKey, ui_cbxNaviCloseFitImg.IsChecked.Value);
		}
	}
}
