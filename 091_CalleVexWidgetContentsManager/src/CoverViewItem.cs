/*
 * Holds the data for one cover entry in a music cover view and exposes it for data binding through
 * PropertyChanged. Album and track counts are each stored once as an int but offered twice, as a
 * raw number and as display text with a resource suffix. Both forms raise the same property name,
 * so a binding to the text refreshes when the number changes. ContainedRows is not stored; each
 * read asks the music manager for the rows matching the current CoverName.
 */
using System;
using System.ComponentModel;
using System.Data;
using System.Runtime.CompilerServices;
using CalleVex.Common.Data;
using CalleVex.Common.Interfaces.ContentsManager;

namespace CalleVex.Widget.ContentsManager
{
	public class CoverViewItem : IMediaDataRowContainer, INotifyPropertyChanged
	{
		#region Constructor

		/// <summary>
		/// Counts go straight to the backing fields and raise no notice; the other setters do
		/// notify, but no handler can be attached yet.
		/// </summary>
		public CoverViewItem(string coverName, string albumArtist, int albumCount, int songCount, MusicCoverViewType coverType, byte[] imgbyte, MusicManagerEx musicMgr, PlayListProperty plyaListInfo)
		{
			CoverName = coverName;
			ArtWork = imgbyte;
			_albumCount = albumCount;
			_musicCount = songCount;
			CoverViewType = coverType;
			AlbumArtis = albumArtist;

			MusicManagerWnd = musicMgr;
			PlayList = plyaListInfo;
		}

		#endregion

		#region PrivateValue

		private int _albumCount;
		private int _musicCount;
		private string _coverName;
		private string _albumArtist;
		private byte[] _artWork;

		#endregion

		#region Properties

		public string CoverName
		{
			get { return _coverName; }
			set
			{
				_coverName = value;
				Notify("CoverName");
			}
		}

		public int AlbumCountVal
		{
			get { return _albumCount; }
			set
			{
				// An equal value returns early, so setting the same count raises no event.
				if (_albumCount == value)
					return;

				_albumCount = value;
				// Uses the text property's name, so bindings to AlbumCount re-read the formatted
				// string.
				Notify("AlbumCount");
			}
		}

		public string AlbumCount
		{
			// Example: a count of 3 yields "3" followed by the album suffix resource.
			get { return _albumCount + Common.Resources.Res.CTM_Album; }
			set
			{
				// Expects plain digits; Int32.Parse throws FormatException on other text and
				// OverflowException beyond the int range.
				_albumCount = Int32.Parse(value);
				Notify("AlbumCount");
			}
		}

		public int MusicCountVal
		{
			get { return _musicCount; }
			set
			{
				if (_musicCount == value)
					return;

				_musicCount = value;
				Notify("MusicCount");
			}
		}

		public string MusicCount
		{
			get { return _musicCount + Common.Resources.Res.CMN_Track; }
			set
			{
				_musicCount = Int32.Parse(value);
				Notify("MusicCount");
			}
		}

		public MusicCoverViewType CoverViewType { get; set; }


		public string AlbumArtis
		{
			get { return _albumArtist; }
			set
			{
				_albumArtist = value;
				Notify("AlbumArtis");
			}
		}

		public Byte[] ArtWork
		{
			get { return _artWork; }
			set
			{
				_artWork = value;
				Notify("ArtWork");
			}
		}

		public PlayListProperty PlayList { get; set; }

		private MusicManagerEx MusicManagerWnd { get; set; }

		public DataRow[] ContainedRows
		{
			// Queried on every read and keyed by the current CoverName, so renaming the cover
			// changes which rows come back.
			get { return MusicManagerWnd.GetContainedMusicByCoverViewItem(CoverName); }
		}
		#endregion

		#region INotifyPropertyChanged 멤버

		private PropertyChangedEventHandler _propertyChanged;
		public event PropertyChangedEventHandler PropertyChanged
		{
			// Synchronized add and remove lock the instance, so concurrent subscriptions do not
			// lose handlers.
			[MethodImpl(MethodImplOptions.Synchronized)]
			add { _propertyChanged += value; }
			[MethodImpl(MethodImplOptions.Synchronized)]
			remove { _propertyChanged -= value; }
		}

		protected void Notify(string propName)
		{
			// Skipped when no handler is attached.
			if (this._propertyChanged != null)
				_propertyChanged(this, new PropertyChangedEventArgs(propName));
		}

		#endregion
	}
}
