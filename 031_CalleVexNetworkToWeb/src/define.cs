/*
 * Declares shared types for the namespace: an AuthLevel enum starting at None = 0, plus delegates
 * for copy progress and result dispatch.
 */
using System;

namespace CalleVex.Network.ToWeb
{
	[Serializable]
	public enum AuthLevel
	{
		None = 0,
		Read,
		Write,
		Delete
	}

    // CopyToLocalProgress event delegate declaration.
    public delegate void CopyToLocalProgressDelegate(object sender, CopyToLocalProgressArgs e);

    delegate void DispatcherDelegate();

    delegate void ApiResultDispatcherDelegage(object sender, ToWebResultEventArgs e);
}
