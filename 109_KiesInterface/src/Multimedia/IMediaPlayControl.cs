/*
 * Declares the playback layer: IPlayManager hands out IMediaPlayControl players and
 * IPlayListControl playlists, a playlist moves through an IPlaylistProvider cursor, and players
 * report each state change through events whose first argument is the player itself.
 * IMediaUriElement and the video UI interfaces describe the on-screen element and a full-screen
 * view that raises an event when its UI closes.
 */
using Kies.Interface.Framework;
using System;
using System.Windows.Media.Imaging;

namespace Kies.Interface.Multimedia
{
	public enum PlayStates
	{
		Play,
		Pause,
		Stop,
		// Names that the device music plug-in (059) uses for members above.
		Playing = Play,
		Paused = Pause,
		Stopped = Stop,
	}

	public enum VideoScreenSizeType
	{
		None,
		OriginalSize,
		ScreenSize,
		HalfSize,
		DoubleSize,
		FullScreen
	}
}

namespace Kies.Interface.Multimedia.MediaPlay
{
	public interface IVideoPlayerUISupport
	{
		IVideoPlayerUI VideoFullScreenView { get; }
	}

	public interface IVideoPlayerUI
	{
		event Action<IVideoPlayerUI> UIClosed;
	}

	public interface IMediaPlayControl
	{
		event Action<IMediaPlayControl> ProgressUpdated;

		event Action<IMediaPlayControl> Opened;
		event Action<IMediaPlayControl> Closed;
		event Action<IMediaPlayControl> Played;
		event Action<IMediaPlayControl> Stopped;
		event Action<IMediaPlayControl> Paused;
		event Action<IMediaPlayControl> Resumed;
		event Action<IMediaPlayControl> PlayStopped;
		event Action<IMediaPlayControl> PlayStarted;
		event Action<IMediaPlayControl> Ended;

		/// <summary>
		/// Seeked adds a TimeSpan and VolumeChanged adds a double after the sender, while the
		/// parameterless-looking events above pass only the control that raised them.
		/// </summary>
		event Action<IMediaPlayControl, TimeSpan> Seeked;

		event Action<IMediaPlayControl, double> VolumeChanged;

		event Action<IMediaPlayControl, Exception> Failed;

		event Action<IMediaPlayControl, Exception> LicenseFailed;

		EMediaType MediaType { get; }

		bool IsPlaying { get; }

		bool IsAudioJPEG { get; set; }

		bool IsPrevPlayFlag { get; set; }

		PlayStates CurrentPlayState { get; }
		string Source { get; set; }

		string PrevSource { get; set; }
		bool Play();

		bool BasePlay();

		bool Play(bool isInvokePlayEvent);

		bool Play(IPlugin currentPlugin);

		bool Stop();
		bool Open();
		bool Close();

		bool CloseHandle();

		bool Resume();

		bool Pause();

		TimeSpan Total { get; }

		TimeSpan Current { get; }

		TimeSpan PrevTime { get; set; }

		bool Seek(TimeSpan time);

		void InvokePlayStopEvent();


		double Volume { get; set; }
	}

	public interface IMediaUriElement
	{
		string AudioRenderer { get; set; }
		bool IsCaptionFilterUsed { get; }
		bool IsWMVFormat { get; set; }
		bool Loop { get; set; }
		void Pause();
		void Play();
		void Stop();
		Uri SoundSource { get; set; }
		Uri Source { get; set; }
		Uri URLSource { get; set; }

	}

	/// <summary>
	/// A player that also declares the file extensions it handles and a check on a single path,
	/// usable anywhere an IMediaPlayControl is.
	/// </summary>
	public interface IMediaPlayStrategy : IMediaPlayControl
	{
		string[] SupportedExtensions { get; }

		bool CheckIsPlayable(string path);
	}

	public interface IMediaPlayInfo
	{


		int Bitrate { get; }
	}

	public interface IPlayManager
	{
		IPlayListControl GetPlayListControl(IPlaylistProvider provider);

		IPlayListControl GetPlayListControl();

		IMediaPlayControl GetMediaPlayContol(string path);

		IMediaPlayControl GetMediaPlayContol();

		IMediaPlayControl GetCurrentMediaPlayContol();

		void ResetMediaPlayControl();
	}

	/// <summary>
	/// A cursor over a playlist: MoveNext, MovePrev and MoveTo report success as a bool, Current
	/// gives the item as a string, CurrentIndex can be set, and FirstIndex, LastIndex and Total are
	/// read-only bounds.
	/// </summary>
	public interface IPlaylistProvider
	{
		bool MoveNext();
		bool MovePrev();

		bool MoveTo(int index);

		string Current { get; }

		BitmapImage Image { get; }

		int CurrentIndex { get; set; }

		int FirstIndex { get; }

		int LastIndex { get; }

		int Total { get; }
	}

	public interface IPlayListControl
	{
		event Action<IPlayListControl, Sequence.IPlayOrderStrategy> OnPlayOrderChanged;

		event Action<IPlayListControl, Sequence.IRepeatStrategy> OnRepeatTypeChanged;

		event Action<IPlayListControl, string> NextItemPlayed;

		event Action<IPlayListControl, string> PrevItemPlayed;

		event Action<IPlayListControl, string> CurrentItemPlayed;

		event Action<IPlayListControl, int, string> SpecificItemPlayed;

		IPlaylistProvider PlayListProvider { get; set; }

		event Action<IPlayListControl> PlayListProviderChanged;

		bool PlayNext();

		bool PlayPrev();

		bool PlayCurrent();

		bool PlayAt(int index);

		bool PlayAt(int index, IPlugin currentPlugin);

		void SetMusicEqualizer(int index);
		bool IsPrevPlayItem();
		bool IsNextPlayItem();
		void SetShufflePlayItem();
	}
}
