/*
 * Connects a story album view to the device plugin framework and delegates almost all of the work
 * to DeviceStoryAlbumViewVM. The constructor sets the plugin name and sidebar icons and creates
 * the view model. LoadPlugin then builds the view on first use, binds it to that view model, and
 * asks the view model to load content when needed. Drag-and-drop calls, and plugin messages that
 * carry a DropInfo, are forwarded to the view model. UnloadPlugin defers its cleanup until the
 * application is idle, and Dispose releases the view model along with the host and view
 * references.
 */
using GongSolutions.Wpf.DragDrop;
using Kies.Interface.Framework;
using Kies.Interface.Multimedia;
using Kies.Locale.Resources;
using System;
using System.Collections.ObjectModel;
using System.Diagnostics;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Threading;

namespace Kies.Plugin.DeviceStoryAlbum
{
	public class DeviceStoryAlbumPlugin : DevicePluginBase
	{
		/// <summary>
		/// Backing field for PlaylistList, which creates it lazily. Dispose sets it to null, so
		/// reading PlaylistList afterwards yields a new empty collection.
		/// </summary>
		public ObservableCollection<IPluginPlaylist> _playlistList;

		public DeviceStoryAlbumViewVM PluginMainVM
		{
			get;
			set;
		}

		public ObservableCollection<IPluginPlaylist> PlaylistList
		{
			get
			{
				if (_playlistList == null)
				{
					return _playlistList = new ObservableCollection<IPluginPlaylist>();
				}
				return _playlistList;
			}
		}

		public IPluginPlaylist SelectedPlaylist
		{
			get;
			set;
		}

		public Kies.Interface.MainUI.IPlayerControl Player
		{
			get
			{
				// Returns null when no host is attached, for example after Dispose has cleared
				// PluginHost.
				if (base.PluginHost != null)
				{
					return base.PluginHost.Player;
				}
				return null;
			}
		}

		public DeviceStoryAlbumPlugin(IPluginHost pluginHost, IDeviceHost deviceHost)
			: base(pluginHost, deviceHost)
		{
			base.PluginHost = pluginHost;
			base.PluginName = Res.MNU_StoryAlbum;
			base.PluginTreeIconPath = "pack://application:,,,/Kies.Theme;Component/Images/Main/iconSideBarStoryAlbum.png";
			base.PluginTreeSelectedIconPath = "pack://application:,,,/Kies.Theme;Component/Images/Main/iconSideBarStoryAlbum_p.png";
			PluginMainVM = new DeviceStoryAlbumViewVM(this);
		}

		public override void LoadPlugin()
		{
			// The view is rebuilt only when it is missing, either on first load or after Dispose
			// or a non-full-mode unload has cleared it. The view model is recreated at the same
			// point if Dispose has set it to null.
			if (base.MainView == null)
			{
				base.MainView = new DeviceStoryAlbumView();
				if (PluginMainVM != null)
				{
					base.MainView.DataContext = PluginMainVM;
				}
				else
				{
					PluginMainVM = new DeviceStoryAlbumViewVM(this);
					base.MainView.DataContext = PluginMainVM;
				}
			}
			if (PluginMainVM != null)
			{
				PluginMainVM.OnPluginLoaded();
				// Content info is requested again when the list has not yet been built or no items
				// have been added. NeedReload clears IsListed so that this happens on the next
				// load.
				if (!PluginMainVM.IsListed || !PluginMainVM.IsItemsAdded)
				{
					PluginMainVM.StatusMessageOwner = true;
					PluginMainVM.SetContentsInfo();
				}
			}
			base.LoadPlugin();
		}

		public override void UnloadPlugin()
		{
			base.UnloadPlugin();
			// Cleanup is queued at ApplicationIdle priority so it runs after pending dispatcher
			// work. In full mode the drag list and the view are kept. Otherwise the view is
			// detached from the view model and released, and garbage collection is forced.
			Application.Current.Dispatcher.BeginInvoke(DispatcherPriority.ApplicationIdle, (Action)delegate
			{
				if (PluginMainVM != null)
				{
					if (base.PluginHost != null && !base.PluginHost.IsKiesFullMode)
					{
						PluginMainVM.DeleteMultiDragList();
					}
					PluginMainVM.UnloadPlugin();
				}
				if (base.PluginHost != null && !base.PluginHost.IsKiesFullMode && base.MainView != null)
				{
					base.MainView.DataContext = null;
					base.MainView = null;
					// A second collection after waiting for finalizers lets objects released by
					// those finalizers be reclaimed as well.
					GC.Collect();
					GC.WaitForPendingFinalizers();
					GC.WaitForFullGCComplete();
					GC.Collect();
				}
			});
		}

		public void OnPlaylistSelected(IPluginPlaylist playlist, bool isSelected)
		{
			DeviceStoryAlbumViewVM pluginMainVM = PluginMainVM;
		}

		public void OnDeletePlaylist(IPluginPlaylist playlist)
		{
		}

		public void OnRenamePlaylist(IPluginPlaylist playlist, string newPlaylistName)
		{
		}

		public void AddPlaylistItems(IPluginPlaylist playlist, string[] files)
		{
		}

		public void OnDragOver(object dropInfo, IPluginPlaylist playlist)
		{
			if (dropInfo != null && dropInfo is DropInfo)
			{
				PluginMainVM.DragOver(dropInfo as DropInfo, playlist);
			}
		}

		public void OnDrop(object dropInfo, IPluginPlaylist playlist)
		{
			if (dropInfo is DropInfo)
			{
				PluginMainVM.Drop(dropInfo as DropInfo, playlist);
			}
		}

		/// <summary>
		/// Messages carrying a DropInfo are treated as drops and reported as handled. All other
		/// messages go to the base class.
		/// </summary>
		public override bool OnReceivePluginMessage(object param)
		{
			if (param != null && param is DropInfo)
			{
				Drop(param);
				return true;
			}
			return base.OnReceivePluginMessage(param);
		}

		public override void DragOver(object dropInfo)
		{
			if (dropInfo != null)
			{
				PluginMainVM.DragOver(dropInfo as DropInfo);
			}
		}

		public override void Drop(object dropInfo)
		{
			// The "as" cast means any argument that is not a DropInfo reaches the view model as
			// null.
			PluginMainVM.Drop(dropInfo as DropInfo);
		}

		public void OnStartDrag(object dragInfo, IPluginPlaylist playlist)
		{
			// Only playlists whose type differs from the enum's default value are affected, and
			// their drag effects are set to None.
			if (dragInfo is DragInfo && playlist.PlaylistType != default(EPlaylistType))
			{
				DragInfo startedDrag = dragInfo as DragInfo;
				startedDrag.Effects = DragDropEffects.None;
			}
		}

		public override void Dispose()
		{
			// The view model is disposed before the base class, and only after that are the host,
			// device and view references cleared.
			if (PluginMainVM != null)
			{
				PluginMainVM.Dispose();
			}
			PluginMainVM = null;
			base.Dispose();
			base.PluginHost = null;
			base.DeviceHost = null;
			base.MainView = null;
			_playlistList = null;
		}

		public override bool IsReadyToClose()
		{
			return base.IsReadyToClose();
		}

		public override void NeedReload()
		{
			if (PluginMainVM != null)
			{
				PluginMainVM.IsListed = false;
				PluginMainVM.InitListFlag();
			}
		}

		public override void SetListedStatus()
		{
			if (PluginMainVM != null)
			{
				PluginMainVM.IsListed = true;
			}
		}

		public override void GetMetadata()
		{
			if (PluginMainVM != null)
			{
				PluginMainVM.GetMetaData();
			}
		}

		public override void ShowLoadingAnimation(bool Active)
		{
			DeviceStoryAlbumViewVM pluginMainVM = PluginMainVM;
		}

		public override bool DoBasicTest(ActionRequest request)
		{
			// The action ID is recorded before the base test runs, so the base class can refer to
			// it.
			base.BatActionID = request.ActionID;
			Trace.WriteLine("Test BAT - DeviceStoryAlbum");
			return base.DoBasicTest(request);
		}
	}
}
