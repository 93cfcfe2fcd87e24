/*
 * Creates Windows Media reader objects through WMCreateReader and satisfies the reader and status
 * callback interfaces with handlers that do nothing.
 */
namespace Kies.Common.Metadata {
  using System;
  using System.Runtime.InteropServices;

public class WMDRMInfo : IWMReaderCallback, IWMStatusCallback
{
   [DllImport("WMVCore.dll", EntryPoint = "WMCreateReader", ExactSpelling = true, CallingConvention = CallingConvention.StdCall, CharSet = CharSet.Unicode, SetLastError = true)]
   private static extern int WMCreateReader(IntPtr pUnkReserved, WMT_RIGHTS dwRights, [MarshalAs(UnmanagedType.Interface)] out IWMReader ppReader);

    public bool CreateReader(WMT_RIGHTS rights, out IWMReader ppReader)
    {
        int hr = WMCreateReader(IntPtr.Zero, rights, out ppReader);

        // Negative HRESULT values mean failure and become false; the HRESULT itself is not passed
        // on.
        if (hr < 0)
            return false;

        return true;
    }

    public void Initialize(IWMReader reader)
    {
    }

    public void OnStatus(WMT_STATUS Status, IntPtr hr, WMT_ATTR_DATATYPE dwType, IntPtr pValue, IntPtr pvContext)
    {
    }

    /// <summary>
    /// Returns 0 without touching pSample, just as Initialize and OnStatus do no work.
    /// </summary>
    public uint OnSample(uint dwOutputNum, ulong cnsSampleTime, ulong cnsSampleDuration, uint dwFlags, INSSBuffer pSample, IntPtr pvContext)
    {
        return 0;
    }
}
}
