/*
 * Formats a DRM_LICENSE_STATE_DATA for display: the first count as text, the first date as the
 * start and the second date as the end. Each FILETIME becomes a local DateTime by joining its two
 * 32-bit halves. The remaining helpers ignore the state and return fixed resource strings.
 */
using CalleVex.Common.Resources;

namespace CalleVex.Media.MetaData
{
    public static class FILETIME_Extesion
    {
        public static System.DateTime Convert(this System.Runtime.InteropServices.ComTypes.FILETIME fileTime)
        {
            long l;
            var lowDate = (uint)fileTime.dwLowDateTime;
            // The low half goes through uint so a negative int is not sign-extended over the high
            // bits: a dwLowDateTime of -1 contributes 0xFFFFFFFF, not all 64 bits set.
            l = ((long)fileTime.dwHighDateTime << 32) | lowDate;
            
            return System.DateTime.FromFileTime(l);
        }
    }
    public static class DRM_LICENSE_STATE_DATA_Extension
    {
        public static uint Counts(this DRM_LICENSE_STATE_DATA state)
        {
            // With no counts the result is 0, which Lefts prints as "0".
            if(state.dwNumCounts > 0)
            {
                var r = state.dwCount[0];
                return r;
            }

            return 0;
        }

        public static string Lefts(this DRM_LICENSE_STATE_DATA state )
        {
            var l = Counts(state);
            return l.ToString();
        }

        public static string From(this DRM_LICENSE_STATE_DATA state)
        {
            if (state.dwNumDates > 0 )
            {
                var l = state.dateTime[0];
                return FILETIME_Extesion.Convert(l).ToString();
            }

            return string.Empty;
        }

        public static string Untill(this DRM_LICENSE_STATE_DATA state)
        {
            // An end date is returned only when exactly two dates are present; a single date gives
            // an empty string here while From still shows it.
            if (state.dwNumDates > 0 && state.dwNumDates == 2)
            {
                var l = state.dateTime[1];
                return FILETIME_Extesion.Convert(l).ToString();
            }

            return string.Empty;
        }

        public static string NoRight(this DRM_LICENSE_STATE_DATA state)
        {
            return Res.CMN_DRM_LICENSE_STATE_NORIGHT;
        }

        public static string UnLimit(this DRM_LICENSE_STATE_DATA state)
        {
            return Res.CMN_DRM_LICENSE_STATE_UNLIM;
        }

        public static string UnknownLicense()
        {
            return Res.CMN_Unknown;
        }
    }
}
