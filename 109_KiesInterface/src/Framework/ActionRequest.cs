/*
 * Describes one requested action as read-only properties over protected fields, and defines the
 * mutable parameter classes a request carries. The four-argument constructor leaves StringAction,
 * StringDest and PerfAction null and Inning and Interval zero. The nine-argument constructor sets
 * every field. Derived classes can still change the protected fields after construction.
 */
using System;
using System.Collections.Generic;

namespace Kies.Interface.Framework
{
	public class ActionRequest
	{
		protected BATDestination _dest;
		protected String _id;
		protected BATAction _action;
		protected String _perfAction;
		protected RequestParameter _param;
		protected String _stringAction;
		protected String _stringDest;
		protected Int32 _inning;
		protected Int32 _interval;

		public BATDestination Destination 
		{
			get { return _dest; }
		}
		public String ActionID 
		{
            get { return _id; }
		}
		public BATAction Action 
		{
            get { return _action; }
		}
		public String PerfAction 
        {
            get { return _perfAction; }
		}
		public String StringAction 
        {
            get { return _stringAction; }
		}
        public String StringDest 
		{
			get { return _stringDest; }
		}
		public Int32 Inning
		{
			get { return _inning; }
		}
		public Int32 Interval
		{
			get { return _interval; }
		}
		public RequestParameter Parameter 
		{
			get { return _param; }
		}

		public ActionRequest(BATDestination dest, String id, BATAction action, RequestParameter param)
		{
			this._id = id;
			this._dest = dest;
			this._action = action;
			this._param = param;
		}

		public ActionRequest(BATDestination dest, String id, BATAction action, RequestParameter param, String stringAction, String stringDest, String perfAction, Int32 inning, Int32 interval)
		{
			this._id = id;
			this._dest = dest;
			this._action = action;
			this._perfAction = perfAction;
			this._param = param;
			this._stringAction = stringAction;
			this._stringDest = stringDest;
			this._inning = inning;
			this._interval = interval;
		}
	}

	public class RequestParameter
	{
		/// <summary>
		/// Starts as an empty list, so File can read it without a null check unless the field is
		/// reassigned.
		/// </summary>
		public List<String> FileList = new List<String>();
        public String File {
            get 
            {
                // Returns String.Empty rather than throwing when the list is empty; for example,
                // ["a.mp3", "b.mp3"] gives "a.mp3".
                if (FileList.Count != 0)
                    return FileList[0];
                else
                    return String.Empty;
            }
        }
		/// <summary>
		/// Folder, Playlist and LogFilePath default to String.Empty rather than null.
		/// </summary>
		public String Folder = String.Empty;
		public String Playlist = String.Empty;
		public String LogFilePath = String.Empty;

		/// <summary>
		/// Video and Ebook are null until a caller assigns them, so readers must check before use.
		/// </summary>
		public VideoRequestParameter Video;
		public EbookRequestParameter Ebook;
		public SyncRequestParameter Sync;
		public ContactRequestParameter Contact;
		public BackupRequestParameter Backup;
		public CommonRequestParameter Common;
	}

	/// <summary>
	/// Every setting starts as String.Empty, so an unset value is never null.
	/// </summary>
	public class VideoRequestParameter
	{
		public String SourcePath = String.Empty;
		public String TargetPath = String.Empty;
		public String Format = String.Empty;
		public String Resolution = String.Empty;
		public String BitRate = String.Empty;
		public String FrameRate = String.Empty;
	}

	public class EbookRequestParameter
	{
		public String ImageFile = String.Empty;
	}
}
