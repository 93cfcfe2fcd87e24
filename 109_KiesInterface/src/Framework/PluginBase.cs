/*
 * Provides shared state and default behavior for plugins: display name and tree icons, working and
 * loading flags, the main view, a context menu and plugin update checking, with many setters
 * raising PropertyChanged so bound UI refreshes. The virtual lifecycle hooks (load, unload, drag
 * and drop, refresh, mode change) are empty for subclasses to fill. StartCheckPluginUpdateThread
 * runs CheckPluginUpdate on a background STA thread, which asks the host whether an update exists
 * and, if so, starts its download. Dispose detaches the plugin from the host's plugin tree when it
 * is the current plugin.
 */
using System;
using System.ComponentModel;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using System.Threading;
using System.Windows.Threading;

using Kies.Interface;
using Kies.Interface.Device;
using Kies.Interface.MainUI;
using Kies.Interface.Util;

namespace Kies.Interface.Framework
{
	#region PluginBase
	public abstract class PluginBase : IPlugin, INotifyPropertyChanged, IDisposable
		{
		public PluginBase( IPluginHost pluginHost)
			{
				PluginHost = pluginHost;
			}

		/// <summary>
		/// The backing field is never assigned in this class, so the base getter returns null;
		/// subclasses override this to supply a command.
		/// </summary>
		public virtual ICommand CancelClickCommand
		{
			get
			{
				return _CancelClickCommand;
			}
		}

		public string PluginCategoryName { get; set; }

		#region plugin variables

		public string PluginName
		{
			get { return _pluginName; }
			set
			{
				// The equality guard raises PropertyChanged only on a real change, avoiding
				// redundant UI refreshes.
				if (_pluginName == value) return;
				_pluginName = value;
				NotifyPropertyChanged("PluginName");
			}
		}

		public IPluginInfo PluginInfo { get; set; }

		public string PluginTreeIconPath
		{
			get
			{
				return _pluginTreeIconPath;
			}
			set
			{
				if (_pluginTreeIconPath == value) return;
				_pluginTreeIconPath = value;
				NotifyPropertyChanged( "PluginTreeIconPath" );
			}
		}

		public string PluginTreeSelectedIconPath
		{
			get
			{
				// When no selected icon is set, this falls back to the normal icon and caches it
				// in the field. After that, later changes to PluginTreeIconPath no longer reach
				// this property, and the fallback raises no notification.
				if (string.IsNullOrEmpty(_PluginTreeSelectedIconPath))
				{
					_PluginTreeSelectedIconPath = PluginTreeIconPath;
				}
				return _PluginTreeSelectedIconPath;
			}
			set
			{
				if (_PluginTreeSelectedIconPath == value) return;
				_PluginTreeSelectedIconPath = value;
				NotifyPropertyChanged("PluginTreeSelectedIconPath");
			}
		}

		public bool IsPluginTreeItemSelected
		{
			get
			{
				return _isPluginTreeItemSelected;
			}
			set
			{
				// Unlike PluginName, this raises PropertyChanged on every set, even when the value
				// is unchanged; IsLoadingNonCancelable, IsLoading, IsTaskWorking, MainView and
				// Visibility behave the same way.
				_isPluginTreeItemSelected = value;
				NotifyPropertyChanged("IsPluginTreeItemSelected");
			}
		}

		public bool IsWorking
		{
			get
			{
				return _isWorking;
			}
			set
			{
				if (_isWorking == value) return;
				_isWorking = value;

				NotifyPropertyChanged("IsWorking");
			}
		}

		public bool IsServiceAvailable
		{
			get
			{
				return _isServiceAvailable;
			}
			set
			{
				// There is no notification here, so bindings see a new IsServiceAvailable value
				// only when they re-read it.
				_isServiceAvailable = value;
			}
		}

		public string StatusBarMessage
		{
			get
			{
				return _statusBarMessage;
			}
			set
			{
				if (_statusBarMessage == value) return;
				_statusBarMessage = value;
				NotifyPropertyChanged("StatusBarMessage");
			}
		}

		public bool IsLoadingNonCancelable
		{
			get
			{
				return _isLoadingNonCancelable;
			}
			set
			{
				_isLoadingNonCancelable = value;
				NotifyPropertyChanged("IsLoadingNonCancelable");
			}
		}

		public bool IsLoading
		{
			get
			{
				return _isLoading;
			}
			set
			{
				_isLoading = value;

				NotifyPropertyChanged("IsLoading");
			}
		}

		public bool IsTaskWorking
		{
			get
			{
				return _isTaskWorking;
			}
			set
			{
				_isTaskWorking = value;

				NotifyPropertyChanged("IsTaskWorking");
			}
		}

		public int OrderInCategory
		{
			get
			{
				if (PluginInfo != null)
				{
					return PluginInfo.OrderInCategory;
				}
				else
				{
					// Without PluginInfo, the order defaults to 0.
					return 0;
				}
			}
		}

		public UserControl MainView
		{
			get
			{
				return _MainView;
			}
			set
			{
				_MainView = value;
				NotifyPropertyChanged( "MainView" );
			}
		}

		public IPluginHost PluginHost { get; set; }

		public PluginCategoryEnum CategoryType
		{
			get
			{
				if (PluginInfo != null)
				{
					return PluginInfo.CategoryType;					
				}
				else
				{
					// Without PluginInfo, the plugin is treated as a Library category plugin.
					return PluginCategoryEnum.Library;
				}

			}
		}

		public string BatActionID { get; set; }
		public BATAction BatAction { get; set; }

		public Dispatcher Dispatcher
		{
			get
			{
				// Uses the view's dispatcher when a view exists and the application's otherwise,
				// so work marshaled through it runs on that UI thread.
				if (MainView != null)
				{
					return MainView.Dispatcher;
				}
				else
				{
					return Application.Current.Dispatcher;
				}
			}
		}

		public ILogger KiesLogger
		{
			get
			{
				if (PluginHost != null)
				{
					return PluginHost.KiesLogger;
				}
				return null;
			}
		}

		public bool IsPluginUpdateChecked
		{
			get { return _isPluginUpdateChecked; }
			set { _isPluginUpdateChecked = value; }
		}

		public bool IsExistPluginUpdate
		{
			get { return _isExistPluginUpdate; }
			set { _isExistPluginUpdate = value; }
		}
		#endregion plugin variables

		#region protected memebers
		private bool _isServiceAvailable = true;
		private string _statusBarMessage = "";

		#endregion protected memebers

		[System.Diagnostics.CodeAnalysis.SuppressMessage("Microsoft.Design", "CA1006:DoNotNestGenericTypesInMemberSignatures", Justification="Simple Messaging")]
		public event PropertyChangedEventHandler PropertyChanged;

		public void NotifyPropertyChanged(String propertyName)
		{
			if (null != PropertyChanged)
			{
				PropertyChanged(this, new PropertyChangedEventArgs(propertyName));
			}
		}

		public virtual void Dispose()
		{
			// Clears the tree's current plugin only when it is this instance, so disposing another
			// plugin leaves the current selection intact.
			if (PluginHost != null && PluginHost.PluginTree != null && PluginHost.PluginTree.CurrentPlugin != null && PluginHost.PluginTree.CurrentPlugin == this)
			{
				PluginHost.PluginTree.CurrentPlugin = null;
			}

		}

		public System.Windows.Controls.ContextMenu ContextMenu
		{
			get
			{
				// The menu is created lazily as a hidden empty menu, so the getter returns a
				// non-null menu even before one is bound.
				if (_contextMenu == null)
				{
					_contextMenu = new ContextMenu();
					_contextMenu.Visibility = Visibility.Hidden;
				}

				return _contextMenu;
			}
			set
			{
				_contextMenu = value;
				// Assigning a menu makes it visible, unlike the hidden lazily created default.
				_contextMenu.Visibility = Visibility.Visible;
				NotifyPropertyChanged("ContextMenu");
			}
		}

		public virtual void LoadPlugin()
		{ }
		
		public virtual void UnloadPlugin()
		{ }

		public virtual void DragOver(object dropInfo)
		{ }

		public virtual void Drop(object dropInfo)
		{ }

		public virtual bool IsReadyToClose()
		{
			return true;
		}

		public virtual void StartCheckPluginUpdateThread()
		{
			Thread checkPluginUpdateThread = new Thread(new ThreadStart(CheckPluginUpdate));
			// A background thread does not keep the process alive at exit; STA lets code on this
			// thread create WPF objects.
			checkPluginUpdateThread.IsBackground = true;
			checkPluginUpdateThread.SetApartmentState(ApartmentState.STA);
			checkPluginUpdateThread.Start();

		}
				
		public virtual void CheckPluginUpdate()
		{
			// Links PluginInfo back to this plugin, if not already linked, before the host uses it
			// in the update check.
			if (this.PluginInfo != null && this.PluginInfo.Plugin == null)
			{
				this.PluginInfo.Plugin = this;
			}

			if (this.PluginHost != null)
			{
				if (IsPluginUpdateChecked == false)
				{
					// The flag is set before the host call, so later calls skip the check even
					// when that call fails or finds no update.
					IsPluginUpdateChecked = true;
					// An empty ServerURL means there is no update source, so the host is never
					// asked.
					if (PluginInfo != null && !string.IsNullOrEmpty(PluginInfo.ServerURL)) 
					{
						if (this.PluginHost.CheckPluginUpdate(this.PluginInfo))
						{
							IsExistPluginUpdate = true;
							PluginHost.DownloadPluginUpdate(this.PluginInfo);
						}
					}
				}
			}
		}

		public virtual void SetModeChange()
		{}

		#region methods

		public virtual void OnPluginTreeItemSelected(bool isSelected)
		{
		}

		/// <summary>
		/// This method is for the communication between plugin and plugin.
		/// </summary>
		/// <param name="param"></param>
		public virtual bool OnReceivePluginMessage(object param)
		{
			// Only ActionRequest messages are handled, by passing them to DoBasicTest; any other
			// parameter returns false.
			if (param is ActionRequest)
			{
				return DoBasicTest((ActionRequest)param);
			}
			return false;
		}

		public virtual bool DoBasicTest(ActionRequest request)
		{
			// The base handles no test and reports false.
			return false;
		}

		public ContextMenu _contextMenu;

		#endregion methods

		public virtual void RefreshPlugin()
		{
		}

		public virtual void BindContextMenu(ContextMenu bindContextMenu)
		{
			// This goes through the ContextMenu setter, so the bound menu becomes visible and
			// PropertyChanged fires.
			ContextMenu = bindContextMenu;
		}

		private ICommand _CancelClickCommand;
		private string _pluginName;
		private string _pluginTreeIconPath;
		private string _PluginTreeSelectedIconPath;
		private bool _isPluginTreeItemSelected;

		private bool _isWorking;
		private bool _isLoadingNonCancelable;
		private bool _isLoading;

		private bool _isTaskWorking;

		private UserControl _MainView;
		private bool _isPluginUpdateChecked = false;
		private bool _isExistPluginUpdate = false;

		public Visibility Visibility
		{
			get
			{
				return _Visibility;
			}
			set
			{
				_Visibility = value;
				NotifyPropertyChanged("Visibility");
			}
		}
		/// <summary>
		/// Defaults to Visible, the zero value of the Visibility enum.
		/// </summary>
		private Visibility _Visibility;
	}
	#endregion PluginBase
}
