/*
 * Managed copies of the Windows Media DRM license-state types. The category enum names the kind of
 * limit on a license, such as none, unlimited, a count, a start or end date, or their
 * combinations. The struct mirrors the native layout, so a license state can be marshaled to and
 * from native memory.
 */
using System.Runtime.InteropServices;

namespace CalleVex.Media.MetaData
{
    public enum DRM_LICENSE_STATE_CATEGORY
    {
    	WM_DRM_LICENSE_STATE_NORIGHT                = 0,
    	WM_DRM_LICENSE_STATE_UNLIM                  = 1,
    	WM_DRM_LICENSE_STATE_COUNT                  = 2,
    	WM_DRM_LICENSE_STATE_FROM                   = 3,
    	WM_DRM_LICENSE_STATE_UNTIL                  = 4,
    	WM_DRM_LICENSE_STATE_FROM_UNTIL             = 5,
    	WM_DRM_LICENSE_STATE_COUNT_FROM             = 6,
    	WM_DRM_LICENSE_STATE_COUNT_UNTIL            = 7,
    	WM_DRM_LICENSE_STATE_COUNT_FROM_UNTIL       = 8,
    	WM_DRM_LICENSE_STATE_EXPIRATION_AFTER_FIRSTUSE = 9

    };

    public struct DRM_LICENSE_STATE_DATA
    {
        public uint dwStreamId;
        public DRM_LICENSE_STATE_CATEGORY dwCategory;
        public uint dwNumCounts;
        /// <summary>
        /// ByValArray with SizeConst 4 lays out four inline slots, so the managed array must hold
        /// at least four elements when the struct is marshaled to native memory.
        /// </summary>
        [MarshalAs(UnmanagedType.ByValArray, SizeConst = 4)]
        public uint[] dwCount;
        public uint dwNumDates; 
        [MarshalAs(UnmanagedType.ByValArray, SizeConst = 4)]     
        public System.Runtime.InteropServices.ComTypes.FILETIME[] dateTime;
        public uint dwVague;
    }   
}
