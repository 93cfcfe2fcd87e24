/*
 * Event data reporting a ToWeb operation's outcome, with its action, error code, message and
 * uploaded file name.
 */
using System;

namespace CalleVex.Network.ToWeb
{
	public class ToWebResultEventArgs : EventArgs
	{
		public bool IsSucess { get; set; }
		public ToWebAction Action { get; set; }
		public ToWebErrorCode ErrorCode { get; set; }
		public string InnerMessage { get; set; }
		public string uploadingFile{get;set;}

		/// <summary>
		/// Builds a one-line summary of the action, error code and message; it leaves out IsSucess
		/// and uploadingFile.
		/// </summary>
		public override string ToString()
		{
			return "ToWeb : " + Action.ToString() + " " + ErrorCode.ToString() + " " + InnerMessage;
		}
	}
}
