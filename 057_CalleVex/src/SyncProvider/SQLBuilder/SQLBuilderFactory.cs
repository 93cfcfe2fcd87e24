/*
 * Chooses the SQL builder for a device platform and hands it the device connection before
 * returning it. One overload takes a platform name, matched without regard to case; the other
 * takes a PlatformType value. In both overloads, any value without its own case falls to a default
 * builder. Every path calls Initialize(devCon) on the chosen builder, so callers get a ready
 * builder.
 */
using System;

using CalleVex.Common.Interfaces.DeviceManagement;
using CalleVex.Services.DeviceDataServiceImpl;

namespace SyncProvider.SQLBuilder
{
    class SQLBuilderFactory
    {
        public static SQLBuilderBase GetSQLBuidler(string platform, IDeviceConnection devCon)
        {
            SQLBuilderBase builder = null;
            // ToUpper makes "wm" and "Wm" match "WM"; a null platform throws here.
            switch (platform.ToUpper())
            {
                case "WM":
                    builder = new SQLBuilderWM();
                    break;
                case "DOMESTIC":
                    builder = new SQLBuilderKR();
                    break;
                case "SYMBIAN":
                    builder = new SQLBuilderSymbian();
                    break;
                // Any unrecognised name, including an empty one, gets the same builder as
                // "DOMESTIC".
                default:
                    builder = new SQLBuilderKR();
                    break;
            }

            if (builder != null)
            {
                builder.Initialize(devCon);
            }

            return builder;
        }
        public static SQLBuilderBase GetSQLBuidler(PlatformType type, IDeviceConnection devCon)
        {
            SQLBuilderBase builder = null;

            switch (type)
            {
                case PlatformType.DeviceDataWM:
                    builder = new SQLBuilderWM();
                    break;
                case PlatformType.DeviceDataKOREAHSP:
                    builder = new SQLBuilderKR();
                    break;
                case PlatformType.DeviceDataSYM:
                    builder = new SQLBuilderSymbian();
                    break;
                case PlatformType.DeviceDataFenrilia2Obex:    
                    builder = new SqlBuilderFenrilia2Obex();
                    break;
                // Both OBEX values share one builder.
                case PlatformType.DeviceDataObex:
                case PlatformType.DeviceDataGMOBEX:
                    builder = new SqlBuilderObex();
                    break;
                case PlatformType.DeviceDataParagonATGM:
                    builder = new SqlBuilderParagonATGM();
                    break;
                case PlatformType.DeviceDataKoreaFenriliaObex:    
                    builder = new SqlBuilderKoreaFenriliaObex();
                    break;
                // Unlisted PlatformType values get SqlBuilderCommon; it is the only builder that
                // receives devCon in its constructor as well as through Initialize below.
                default:
                    builder = new SqlBuilderCommon(devCon);
                    break;
            }

            if (builder != null)
            {
                builder.Initialize(devCon);
            }

            return builder;
        }

    }
}
