/*
 * Declares a COM event interface through which a device file service reports file listing,
 * creation, deletion, renaming, attribute changes, progress, job lifecycle steps and sync results.
 * Every callback carries the IJob it belongs to. The ComImport attribute and Guid bind the
 * interface to the COM type with that identifier, and InternalCall means the methods have no
 * managed bodies. The four delegates match the callbacks that take only a job, so managed handlers
 * can be written for those events.
 */
using System.Runtime.CompilerServices;
using System.Runtime.InteropServices;

namespace DevFileServiceLib
{

	/// <summary>
	/// Callers dispatch by the DispId numbers below, so renumbering them would route events to the
	/// wrong method.
	/// </summary>
	[TypeLibType(4288)]
	[Guid("16872064-567B-4578-9E50-01ABB7DEBE97")]
	[ComImport]
	public interface IDevFileServiceEvents
	{
		/// <summary>
		/// The job comes first in every callback, followed by file details passed as an IFileInfo
		/// interface.
		/// </summary>
		[DispId(1)]
		[MethodImpl(MethodImplOptions.InternalCall)]
		void Listed([In] [MarshalAs(UnmanagedType.Interface)] IJob job, [In] [MarshalAs(UnmanagedType.Interface)] IFileInfo info);

		[DispId(2)]
		[MethodImpl(MethodImplOptions.InternalCall)]
		void Created([In] [MarshalAs(UnmanagedType.Interface)] IJob job, [In] [MarshalAs(UnmanagedType.Interface)] IFileInfo info);

		/// <summary>
		/// Deleted and NameChanged pass plain paths marshalled as BSTR strings instead of an
		/// IFileInfo.
		/// </summary>
		[DispId(3)]
		[MethodImpl(MethodImplOptions.InternalCall)]
		void Deleted([In] [MarshalAs(UnmanagedType.Interface)] IJob job, [In] [MarshalAs(UnmanagedType.BStr)] string path);

		[DispId(4)]
		[MethodImpl(MethodImplOptions.InternalCall)]
		void NameChanged([In] [MarshalAs(UnmanagedType.Interface)] IJob job, [In] [MarshalAs(UnmanagedType.BStr)] string path, [In] [MarshalAs(UnmanagedType.BStr)] string newName);

		[DispId(5)]
		[MethodImpl(MethodImplOptions.InternalCall)]
		void AttributeChanged([In] [MarshalAs(UnmanagedType.Interface)] IJob job, [In] [MarshalAs(UnmanagedType.Interface)] IFileInfo info);

		[DispId(6)]
		[MethodImpl(MethodImplOptions.InternalCall)]
		void ProgressChanged([In] [MarshalAs(UnmanagedType.Interface)] IJob job);

		[DispId(7)]
		[MethodImpl(MethodImplOptions.InternalCall)]
		void JobStart([In] [MarshalAs(UnmanagedType.Interface)] IJob job);

		[DispId(8)]
		[MethodImpl(MethodImplOptions.InternalCall)]
		void JobEnd([In] [MarshalAs(UnmanagedType.Interface)] IJob job);

		[DispId(9)]
		[MethodImpl(MethodImplOptions.InternalCall)]
		void JobReady([In] [MarshalAs(UnmanagedType.Interface)] IJob job);

		/// <summary>
		/// JobIdle is the only callback that adds a device identifier, given as an unsigned 32-bit
		/// value before the job.
		/// </summary>
		[DispId(10)]
		[MethodImpl(MethodImplOptions.InternalCall)]
		void JobIdle([In] uint deviceID, [In] [MarshalAs(UnmanagedType.Interface)] IJob job);

		/// <summary>
		/// The sync callbacks have the same parameters as Listed and Created: a job and an
		/// IFileInfo.
		/// </summary>
		[DispId(11)]
		[MethodImpl(MethodImplOptions.InternalCall)]
		void SyncListed([In] [MarshalAs(UnmanagedType.Interface)] IJob job, [In] [MarshalAs(UnmanagedType.Interface)] IFileInfo info);

		[DispId(12)]
		[MethodImpl(MethodImplOptions.InternalCall)]
		void SyncAcquired([In] [MarshalAs(UnmanagedType.Interface)] IJob job, [In] [MarshalAs(UnmanagedType.Interface)] IFileInfo info);
	}
	/// <summary>
	/// ComVisible(false) keeps these delegate types hidden from COM, so they serve only managed
	/// handlers.
	/// </summary>
	[ComVisible(false)]
	public delegate void IDevFileServiceEvents_JobEndEventHandler([In] [MarshalAs(UnmanagedType.Interface)] IJob job);
	[ComVisible(false)]
	public delegate void IDevFileServiceEvents_JobReadyEventHandler([In] [MarshalAs(UnmanagedType.Interface)] IJob job);
	[ComVisible(false)]
	public delegate void IDevFileServiceEvents_JobStartEventHandler([In] [MarshalAs(UnmanagedType.Interface)] IJob job);
	[ComVisible(false)]
	public delegate void IDevFileServiceEvents_ProgressChangedEventHandler([In] [MarshalAs(UnmanagedType.Interface)] IJob job);
}
