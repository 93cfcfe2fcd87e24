/*
 * Hosts the message viewer as a widget. The constructor sets titles, icons, shared progress
 * strings and the start-up size, and InitializeSubFrame builds the main window, its view model and
 * the frame around it. The window, PimsResources and PimsEnvironment live in static fields, so all
 * instances share them. Closing runs through OnPreviewClose, which asks the view model, and the
 * Closed handler then drops the frame, window and view model. FileItem describes one file on disk
 * for lists that check files and show their size.
 */
using System;
using System.IO;
using System.Windows;
using System.Windows.Media.Imaging;
using CalleVex.Common;
using CalleVex.UI.Common;
using CalleVex.UI.Controls;
using CalleVex.UI.Events;
namespace CalleVex.Widget.MessageViewer
{
	public class MessageViewerWidget : WidgetBase, IPimsWidget
	{
		private static PimsResources _res = new PimsResources();
		public static PimsEnvironment _env = new PimsEnvironment("MessageViewer");
		/// <summary>
		/// Shared by every widget instance and exposed through MainWindow and Main. It is null
		/// until InitializeSubFrame runs, and null again after the frame closes.
		/// </summary>
		private static FrameworkElement _mainWindow = null;
		public override void InitializeSubFrame()
		{
			base.InitializeSubFrame();
			MessageViewerMainWindow mvWin = new MessageViewerMainWindow();
			mainVM = new ViewModel.MessageViewerMainViewModel(this);
			mvWin.DataContext = mainVM;
			MainSubFrame = new BigSubFrame(mvWin, Title, null, WidgetTopIconUri);
			MainSubFrame.DimmedIcon = new BitmapImage(new Uri("pack://application:,,,/CalleVex.Widget.MessageViewer;component/Images/widget_topIcon_MessageViewer_dim.png"));
			MainSubFrame.MinHeight = 550;
			MainSubFrame.MinWidth = 750;
			MainSubFrame.Width = StartUpWidth;
			MainSubFrame.Height = StartUpHeight;
			// The window is kept 32 narrower and 97 shorter than the frame; for example, the 750
			// by 697 start-up size gives a window of 718 by 600.
			mvWin.Width = StartUpWidth - 32;
			mvWin.Height = StartUpHeight - 97;
			MainSubFrame.PreviewKeyDown += new System.Windows.Input.KeyEventHandler(MainSubFrame_PreviewKeyDown);
			MainSubFrame.PreviewClose += new FeedbackEventHandler(OnPreviewClose);
			MainSubFrame.Closed += new SubFrameCloseEventHandler(MainSubFrame_Closed);
			mainVM.CloseHanlder += new EventHandler(mainVM_CloseHanlder);
			_mainWindow = mvWin;
			// Ties the guide button's dimmed look to the frame's IsDIM value.
			if (MainSubFrame is BigSubFrame)
			{
				BigSubFrame mainFrame = MainSubFrame as BigSubFrame;
				System.Windows.Data.Binding binding = new System.Windows.Data.Binding("IsDIM");
				binding.Source = mainFrame;
				mvWin.ui_btnPopupGuide.SetBinding(btnSystemGroupStyle.IsDimProperty, binding);
			}
		}
		/// <summary>
		/// After this runs, MainWindow returns null and OnPreviewClose returns at once.
		/// </summary>
		private void MainSubFrame_Closed(object obj, SubFrameCloseEventArgs args)
		{
			if (MainSubFrame != null)
			{
				MainSubFrame.PreviewClose -= new FeedbackEventHandler(OnPreviewClose);
				MainSubFrame.PreviewKeyDown -= new System.Windows.Input.KeyEventHandler(MainSubFrame_PreviewKeyDown);
				MainSubFrame = null;
			}
			_mainWindow = null;
			mainVM = null;
		}
		private void mainVM_CloseHanlder(object sender, EventArgs e)
		{
			if (MainSubFrame != null)
			{
				MainSubFrame.Close();
			}
		}
		/// <summary>
		/// Swallows auto-repeated Tab presses while the key is held down, while single presses pass
		/// through as usual.
		/// </summary>
		private void MainSubFrame_PreviewKeyDown(object sender, System.Windows.Input.KeyEventArgs e)
		{
			if (e.Key == System.Windows.Input.Key.Tab)
			{
				if (e.IsRepeat)
				{
					e.Handled = true;
				}
			}
		}
		public static FrameworkElement MainWindow
		{
			get
			{
				return _mainWindow;
			}
		}
		private ViewModel.MessageViewerMainViewModel mainVM = null;
		public MessageViewerWidget()
			: base()
		{
			this.Title = Common.Resources.Res.MMW_MainTitle;
			this.Description = Common.Resources.Res.MMW_MainDescription;
			this.WidgetIconUri = "pack://application:,,,/CalleVex.Widget.MessageViewer;component/Images/widget_icon_MessageViewer.png";
			this.WidgetTopIconUri = "pack://application:,,,/CalleVex.Widget.MessageViewer;component/Images/widget_topIcon_MessageViewer.png";
			// These strings go into the static PimsResources, so each new instance writes them
			// again.
			_res.widgetName = Common.Resources.Res.MMW_MainTitle;
			_res.device_loading = Common.Resources.Res.MMW_LodingMessage;
			_res.device_saving = Common.Resources.Res.MMW_Saving;
			_res.pc_loading = Common.Resources.Res.MMW_LodingMessage;
			_res.pc_saving = Common.Resources.Res.MMW_Saving_PC;
			_res.pc_saved = Common.Resources.Res.MMW_SaveComplete;
			this.StartUpWidth = 750;
			this.StartUpHeight = 697;
		}
		public PimsResources PimsRes
		{
			get
			{
				return _res;
			}
		}
		public PimsEnvironment PimsEnv
		{
			get
			{
				return _env;
			}
			set
			{
				_env = value;
			}
		}
		public FrameworkElement Main
		{
			get
			{
				return _mainWindow;
			}
			set
			{
				_mainWindow = value;
			}
		}
		/// <summary>
		/// ContinueEvent carries the view model's OnCloseWidget answer back to the frame. With no
		/// view model, the args are left unchanged.
		/// </summary>
		public void OnPreviewClose(object sender, FeedbackEventArgs args)
		{
			if (mainVM == null) return;
			if (mainVM.OnCloseWidget())
			{
				args.ContinueEvent = true;
			}
			else
			{
				args.ContinueEvent = false;
			}
		}
	}
	public class FileItem : System.ComponentModel.INotifyPropertyChanged
	{
		private bool _isChecked;
		public string _filePath;
		private string _fileName;
		private long _fileSize;
		private CalleVex.Media.EMediaType _fileType;
		public FileItem(string filePath)
		{
			this.IsChecked = false;
			this.FilePath = filePath;
		}
		public bool IsChecked
		{
			get
			{
				return _isChecked;
			}
			set
			{
				_isChecked = value;
				this.Notify("IsChecked");
			}
		}
		public bool IsExist
		{
			get;
			set;
		}
		public string FilePath
		{
			get
			{
				return _filePath;
			}
			set
			{
				// Reads the file system on every set, and the FileInfo constructor throws for an
				// empty path. A missing file sets IsExist to false and keeps the earlier name,
				// size and type.
				FileInfo fileInfo = new FileInfo(value);
				if (fileInfo != null)
				{
					this.IsExist = fileInfo.Exists;
					if (fileInfo.Exists)
					{
						_fileName = fileInfo.Name;
						_fileSize = fileInfo.Length;
						_fileType = Media.FileFormat.Instance.RetrieveFileMediaType(value);
						// AMR and QCP files count as audio whatever the format lookup says. Only
						// all-lowercase or all-uppercase extensions match.
						if (fileInfo.Extension == ".amr" || fileInfo.Extension == ".qcp" || fileInfo.Extension == ".AMR" || fileInfo.Extension == ".QCP")
						{
							_fileType = Media.EMediaType.Audio;
						}
					}
				}
				// No change notice is raised for the path or for the values derived from it.
				this._filePath = value;
			}
		}
		public string FileName
		{
			get
			{
				return _fileName;
			}
		}
		public long FileSize
		{
			get
			{
				return _fileSize;
			}
		}
		public CalleVex.Media.EMediaType FileType
		{
			get
			{
				return _fileType;
			}
		}
		/// <summary>
		/// Divides by 1024 per step and shows up to two decimals, left-aligned in six places. For
		/// example, 1536 bytes give "1.5   KB", 1024 bytes stay "1024  Byte", and 3145728 bytes
		/// give "3     MB".
		/// </summary>
		public string FileSizeString
		{
			get
			{
				double size = this.FileSize;
				if (size > 1024)
				{
					size = size / 1024;
					if (size > 1024)
					{
						return string.Format("{0,-6:###0.##}MB", size / 1024);
					}
					else
					{
						return string.Format("{0,-6:###0.##}KB", size);
					}
				}
				else
				{
					return string.Format("{0,-6:###0.##}Byte", size);
				}
			}
		}

		public event System.ComponentModel.PropertyChangedEventHandler PropertyChanged;

		/// <summary>
		/// In this class, it is raised only for IsChecked.
		/// </summary>
		protected void Notify(string propName)
		{
			if (this.PropertyChanged != null)
			{
				this.PropertyChanged(this, new System.ComponentModel.PropertyChangedEventArgs(propName));
			}
		}
	}
}
