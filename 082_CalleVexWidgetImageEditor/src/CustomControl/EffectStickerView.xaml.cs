/*
 * Shows a sticker picker inside an expander. When the embedded sticker panel reports a chosen
 * image, the view marks itself edited and passes the image to the main editor's detail canvas.
 */
using System;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Media;



namespace CalleVex.Widget.ImageEditor.CustomControl
{
	/// <summary>
	/// Interaction logic for EffectStickerView.xaml
	/// </summary>

	public partial class EffectStickerView : Expander, IApplyCancel
	{
		public EffectStickerView()
		{
			InitializeComponent();
			stickerPanel.StickerSelected += new Action<object, ImageSource>(stickerPanel_StickerSelected);
		}

		/// <summary>
		/// MainUI must be set before any sticker is picked. arg2 is the chosen image.
		/// </summary>
		void stickerPanel_StickerSelected(object arg1, ImageSource arg2)
		{
			this.bEdited = true;
			MainUI.detailCanvas.AddSticker(arg2);
		}

		public ImageBase MainUI { get; set; }

		#region IApplyCancel Members

		public bool bEdited { get; set; }
		public bool bRaiseEvent { get; set; }

		public void Apply()
		{
		}

		public void Cancel()
		{

		}
		#endregion

		private void Expander_Expanded(object sender, RoutedEventArgs e)
		{


		}
	}
}
