using System.Runtime.InteropServices;

namespace CalleVex.Media.MetaData
{
    /// <summary>
    /// Describes the state of a content license. Defined by the Microsoft 
    /// Windows SDK.
    /// </summary>
    public struct WM_LICENSE_STATE_DATA
    {
        public uint dwSize;
        public uint dwNumStates;

        /// <summary>
        /// Only one state element is marshalled, whatever dwNumStates holds.
        /// </summary>
        [MarshalAs(UnmanagedType.ByValArray, SizeConst =1)]
        public DRM_LICENSE_STATE_DATA[] stateData;
    }

}
