/*
 * Turns a raw byte buffer holding a WM_LICENSE_STATE_DATA structure into a localized,
 * human-readable license description. GetLicenseString pins the buffer, marshals it into the
 * structure and passes it to GetDetailedLicenseString. That method picks a resource format string
 * by the category of the first state entry and fills it using helpers on
 * DRM_LICENSE_STATE_DATA_Extension. Failures while marshalling or formatting are logged, and the
 * unknown-license text is returned instead.
 */
using System;
using System.Runtime.InteropServices;

using CalleVex.Common.Util;
using CalleVex.Common.Resources;

namespace CalleVex.Media.MetaData
{
    public static class WM_LICENSE_STATE_DATA_Extension
    {
        /// <summary>
        /// The array must hold the structure's bytes in its native layout, because PtrToStructure
        /// reads from the pinned array's start address.
        /// </summary>
        public static string GetLicenseString(this byte[] value)
        {
            // Preset so that the unknown-license text is what gets returned if marshalling or
            // formatting throws.
            string strLicense = DRM_LICENSE_STATE_DATA_Extension.UnknownLicense();
            // Pinning stops the garbage collector from moving the array while its address is in
            // use. The handle is created before the try, so errors here are not caught, but once
            // it exists the finally always frees it.
            GCHandle hStructAddress = GCHandle.Alloc(value, GCHandleType.Pinned);
            IntPtr pStructAddress = hStructAddress.AddrOfPinnedObject();
            try
            {
                WM_LICENSE_STATE_DATA struState = (WM_LICENSE_STATE_DATA)Marshal.PtrToStructure(pStructAddress, typeof(WM_LICENSE_STATE_DATA));
                strLicense = WM_LICENSE_STATE_DATA_Extension.GetDetailedLicenseString(struState);
            }
            catch(System.Exception e)
            {
                // The exception is only logged and not rethrown, so the caller still receives the
                // preset text.
                OBRARENLogger.Log(e.ToString());
            }
            finally
            {
                hStructAddress.Free();
            }
            return strLicense;
        }

        /// <summary>
        /// Only stateData[0] is examined, even when dwNumStates is larger, so any further entries
        /// never affect the result.
        /// </summary>
        static private string GetDetailedLicenseString(this WM_LICENSE_STATE_DATA state)
        {
            string strLicense = DRM_LICENSE_STATE_DATA_Extension.UnknownLicense();
            // With zero states there is no entry to read, so the unknown text is returned.
            if ((UInt32)state.dwNumStates > (UInt32)0)
            {
                switch (state.stateData[0].dwCategory)
                {
                    case DRM_LICENSE_STATE_CATEGORY.WM_DRM_LICENSE_STATE_NORIGHT:
                        strLicense = DRM_LICENSE_STATE_DATA_Extension.NoRight(state.stateData[0]);
                        break;
                    case DRM_LICENSE_STATE_CATEGORY.WM_DRM_LICENSE_STATE_UNLIM:
                        strLicense = DRM_LICENSE_STATE_DATA_Extension.UnLimit(state.stateData[0]);
                        break;
                    case DRM_LICENSE_STATE_CATEGORY.WM_DRM_LICENSE_STATE_COUNT:
                        // Each category uses a resource format whose placeholders match the order
                        // of the arguments passed. For example, COUNT_FROM passes the count and
                        // then the start, so reordering the arguments would put the values in the
                        // wrong places in the text.
                        strLicense = string.Format(CalleVex.Common.Resources.Res.CMN_DRM_LICENSE_STATE_COUNT, DRM_LICENSE_STATE_DATA_Extension.Counts(state.stateData[0]));
                        break;
                    case DRM_LICENSE_STATE_CATEGORY.WM_DRM_LICENSE_STATE_FROM:
                        strLicense = string.Format(CalleVex.Common.Resources.Res.CMN_DRM_LICENSE_STATE_FROM, DRM_LICENSE_STATE_DATA_Extension.From(state.stateData[0]));
                        break;
                    case DRM_LICENSE_STATE_CATEGORY.WM_DRM_LICENSE_STATE_UNTIL:
                        strLicense = string.Format(CalleVex.Common.Resources.Res.CMN_DRM_LICENSE_STATE_UNTIL, DRM_LICENSE_STATE_DATA_Extension.Untill(state.stateData[0]));
                        break;
                    case DRM_LICENSE_STATE_CATEGORY.WM_DRM_LICENSE_STATE_FROM_UNTIL:
                        strLicense = string.Format(CalleVex.Common.Resources.Res.CMN_DRM_LICENSE_STATE_FROM_UNTIL, DRM_LICENSE_STATE_DATA_Extension.From(state.stateData[0]), DRM_LICENSE_STATE_DATA_Extension.Untill(state.stateData[0]));
                        break;
                    case DRM_LICENSE_STATE_CATEGORY.WM_DRM_LICENSE_STATE_COUNT_FROM:
                        strLicense = string.Format(CalleVex.Common.Resources.Res.CMN_DRM_LICENSE_STATE_COUNT_FROM, DRM_LICENSE_STATE_DATA_Extension.Counts(state.stateData[0]), DRM_LICENSE_STATE_DATA_Extension.From(state.stateData[0]));
                        break;
                    case DRM_LICENSE_STATE_CATEGORY.WM_DRM_LICENSE_STATE_COUNT_UNTIL:
                        strLicense = string.Format(CalleVex.Common.Resources.Res.CMN_DRM_LICENSE_STATE_COUNT_UNTIL, DRM_LICENSE_STATE_DATA_Extension.Counts(state.stateData[0]), DRM_LICENSE_STATE_DATA_Extension.Untill(state.stateData[0]));
                        break;
                    case DRM_LICENSE_STATE_CATEGORY.WM_DRM_LICENSE_STATE_COUNT_FROM_UNTIL:
                        strLicense = string.Format(CalleVex.Common.Resources.Res.CMN_DRM_LICENSE_STATE_COUNT_FROM_UNTIL, DRM_LICENSE_STATE_DATA_Extension.Counts(state.stateData[0]), DRM_LICENSE_STATE_DATA_Extension.From(state.stateData[0]), DRM_LICENSE_STATE_DATA_Extension.Untill(state.stateData[0]));
                        break;
                    case DRM_LICENSE_STATE_CATEGORY.WM_DRM_LICENSE_STATE_EXPIRATION_AFTER_FIRSTUSE:
                        strLicense = string.Format(CalleVex.Common.Resources.Res.CMN_DRM_LICENSE_STATE_EXPIRATION_AFTER_FIRSTUSE, DRM_LICENSE_STATE_DATA_Extension.Lefts(state.stateData[0]));
                        break;
                    // Categories not listed here fall back to the unknown text, just like an empty
                    // state list.
                    default:
                        strLicense = DRM_LICENSE_STATE_DATA_Extension.UnknownLicense();
                        break;
                }
            }
            else
                strLicense = DRM_LICENSE_STATE_DATA_Extension.UnknownLicense();
            
            return strLicense;
        }
    }
}
