/*
 * Represents a named playlist entry with a type, context menu, path, properties and tree icons.
 * Name and the two icon paths raise PropertyChanged when they change; the other properties are
 * plain auto-properties with no notifications.
 */
using System;
using System.Windows.Controls;

using Kies.Interface;
using Kies.Interface.Multimedia;
using Kies.Interface.MainUI;

namespace Kies.Interface.Framework
{
	public class PluginPlaylist : IPluginPlaylist
	{
		/// <summary>
		/// A playlist created by name alone is a User playlist.
		/// </summary>
		public PluginPlaylist(string name)
			: this(name, EPlaylistType.User)
		{
		}

		public PluginPlaylist(string name, EPlaylistType playlistType)
		{
			// This runs through the Name setter, but no handler can be attached yet, so no event
			// is observed.
			Name = name;
			PlaylistType = playlistType;
		}

		public string Name
		{
			get
			{
				return _name;
			}
			set
			{
				if (_name == value) return;
				this._name = value;
				NotifyPropertyChanged("Name");
			}
		}

		public EPlaylistType PlaylistType { get; set; }

		public ContextMenu ContextMenu { get; set; }

		public string FullPath { get; set; }

		public PlaylistProperty PlaylistProperty { get; set; }

		#region INotifyPropertyChanged

		private String _name;

		#endregion

		private String _treeIconPath;

		public String TreeIconPath
		{
			get
			{
				return _treeIconPath;
			}

			set
			{
				if (_treeIconPath == value) return;
				_treeIconPath = value;
				NotifyPropertyChanged("TreeIconPath");
			}
		}

		private String _treeIconSelectedPath;

		public String TreeIconSelectedPath
		{
			get
			{
				return _treeIconSelectedPath;
			}

			set
			{
				if (_treeIconSelectedPath == value) return;
				_treeIconSelectedPath = value;
				NotifyPropertyChanged("TreeIconSelectedPath");
			}
		}

		public event System.ComponentModel.PropertyChangedEventHandler PropertyChanged;

		/// <summary>
		/// Private, so neither subclasses nor outside code can raise the event.
		/// </summary>
		private void NotifyPropertyChanged(String propertyName)
		{
			if (this.PropertyChanged != null)
				PropertyChanged(this, new System.ComponentModel.PropertyChangedEventArgs(propertyName));
		}
	}
}
