/*
 * Shared delegate signatures and enums for the ripping plugin. In StarburnRipper,
 * ProgressEventHandler's curIdx is the 1-based position of the track being grabbed and totalCount
 * is the size of the item list. A MusicType of MP3HD makes that ripper grab a temporary WAV and
 * then encode it. DeviceType mirrors the Win32 DBT_DEVTYP header codes, and DriveTypes mirrors the
 * GetDriveType return values.
 */
using System.Windows;

namespace Kies.Plugin.DiscRipping
{
	public delegate void ProgressEventHandler(int percent, int timeRemaining, int totalCount, int curIdx, string fileName );
	public delegate void FinishEventHandler( ResultEventArgs e );
	public delegate void ResultEventHandler( ResultEventArgs e );
    public delegate void ErrorEventHandler(ErrorEventArgs e);
    public delegate void CancelEventHandler();

	public enum MusicType
	{
		MP3 = 0,
		OGG,
		WAV,
		WMA,
		AAC,
		MP3HD,
	};

	public enum MusicQuality
	{
		LOW = 128,
		NORMAL = 192,
		HIGH1 = 256,
		HIGH2 = 320
	};

    public enum FileNameType {AlbumArtist=0, TrackArtist,AlbumTitle,TrackNo,Title,Genre,Bitrate };
    public enum Delimiter {None=0, Sapce, Dash, Period, Underscore};

	public enum RippingState
	{
		None,
        Loading,
		Loaded,
		Ripping
	};

	public enum RippingItemState
	{
		None = 0,
		Playing,
		Ripping,
		Ripped
	};


	public enum RipperType
	{
		Bass = 0,
		Starburn
	};

	public enum ResultCode
	{
		None = 0,
		SUCCESS,
		FAILED
	};

	
	public enum DuplicateFileDialogResult
	{
		None,
		Yes,
		AllYes,
		No,
		AllNo,
		Cancel,
	}	

	public enum CancelReason
	{
		User,
		TrayOut,
		Disconnected,
		Fail
	}

	public enum ErrorType
	{
		System,
		Library
	}

	internal enum DeviceType : uint
	{
		DBT_DEVTYP_OEM = 0,
		DBT_DEVTYP_DEVNODE = 1,
		DBT_DEVTYP_VOLUME = 2,
		DBT_DEVTYP_PORT = 3,
		DBT_DEVTYP_NET = 4
	}

	internal enum DriveTypes : uint
	{
		DRIVE_UNKNOWN = 0,
		DRIVE_NO_ROOT_DIR = 1,
		DRIVE_REMOVABLE = 2,
		DRIVE_FIXED = 3,
		DRIVE_REMOTE = 4,
		DRIVE_CDROM = 5,
		DRIVE_RAMDISK = 6
	}
}
