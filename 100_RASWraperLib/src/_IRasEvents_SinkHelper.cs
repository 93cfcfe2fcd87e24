namespace RASWraperLib;

using System.Runtime.CompilerServices;
using System.Runtime.InteropServices;

/// <summary>
/// Class _IRasEvents_SinkHelper.
/// </summary>
[ClassInterface(ClassInterfaceType.None)]
[TypeLibType(TypeLibTypeFlags.FHidden)]
public sealed class _IRasEvents_SinkHelper : _IRasEvents
{
	/// <summary>
	/// RasError
	/// </summary>
	/// <param name="error_number">The error_number.</param>
	/// <param name="error_msg">The error_MSG.</param>
    public void RasError([In] int error_number, [In, MarshalAs(UnmanagedType.BStr)] string? error_msg)
	{
		if (this.m_RasErrorDelegate != null)
		{
			// Only one of the two delegates is set on a given helper, so each helper forwards a
			// single kind of event; the null check skips the other kind.
			this.m_RasErrorDelegate.Invoke(error_number, error_msg!);
		}
	}

	/// <summary>
	/// RasState
	/// </summary>
	/// <param name="error_number">The error_number.</param>
    public void RasState([In] int error_number)
	{
		if (this.m_RasStateDelegate != null)
		{
			// The argument carries the state value under the interface's parameter name, and is
			// passed on unchanged.
			this.m_RasStateDelegate.Invoke(error_number);
		}
	}

	/// <summary>
	/// M_RasErrors the delegate.
	/// </summary>
	public _IRasEvents_RasErrorEventHandler? m_RasErrorDelegate;

	/// <summary>
	/// M_RasStates the delegate.
	/// </summary>
	public _IRasEvents_RasStateEventHandler? m_RasStateDelegate;

	/// <summary>
	/// M_dw the cookie.
	/// </summary>
	public int m_dwCookie;
    internal _IRasEvents_SinkHelper()
    {
        // A zero cookie marks a helper not yet advised; the provider stores the real cookie before
        // adding the helper to its list.
        m_dwCookie = 0;
        m_RasErrorDelegate = null;
        m_RasStateDelegate = null;
    }
}
