/*
 * Holds the fixed list of registry values the tool manages, built on first access and shared by
 * every later caller. Its five entries span both hives. The two under HKEY_LOCAL_MACHINE need
 * administrator rights to write, and the three under HKEY_CURRENT_USER set logging options. The
 * dictionary keys serve only as labels, since RegistrySetter walks the values alone.
 */
using Microsoft.Win32;
using System.Collections.Generic;

namespace KiesLogger_RegistrySetting
{
    public class RegistryPath
    {
        private static Dictionary<string, RegistryInfo> _registryInfoDic = null;

        private const string _kiesRegRoot = @"Software\Quavilor\Kies";
        private const string _kies20RegRoot = @"Software\Quavilor\Kies2.0";
        private const string _DebugViewerRegRoot = @"Software\Quavilor\Kies\Debug";
        private const string _kiesTestModeRegRoot = @"Software\Quavilor\KiesTestMode";
        private const string _mobileLeaderDebugRegRoot = @"Software\Mobileleader\Debug";
        private const string _ssudmdmRegRoot = @"SYSTEM\CurrentControlSet\Services\ssudmdm";
        private const string _ssumdmdmParametersRoot = @"SYSTEM\CurrentControlSet\services\ssudmdm\parameters";

        public static Dictionary<string, RegistryInfo> RegistryInfoDic
        {
            
            get
            {
               

                // Lazy creation: every later read returns this same instance, so any change a
                // caller makes to it lasts for the rest of the run.
                if (_registryInfoDic == null)
                {
                    _registryInfoDic = new Dictionary<string, RegistryInfo>();

                    _registryInfoDic.Add("_ssudmdmRegRoot", new RegistryInfo(RootType.LOCALMACHINE, _ssudmdmRegRoot, "STATIC_SETTING", 2, RegistryValueKind.DWord));
                    // Parameters subkey of the entry above, also placed under HKEY_LOCAL_MACHINE,
                    // where the service reads it.
                    _registryInfoDic.Add("_ssumdmdmParametersRoot", new RegistryInfo(RootType.LOCALMACHINE, _ssumdmdmParametersRoot, "STATIC_SETTING", 2, RegistryValueKind.DWord));
                    // Stores LOG_LEVEL.DEBUG, numerically 0, as a DWord, the lowest level in
                    // LOG_LEVEL.
                    _registryInfoDic.Add("_kies20RegRoot", new RegistryInfo(RootType.CURRENTUSER, _kies20RegRoot, "LogLevel", LOG_LEVEL.DEBUG, RegistryValueKind.DWord));
                    // Uses the same subkey as the entry above but a different value name.
                    _registryInfoDic.Add("outLook_PrintLastMethod", new RegistryInfo(RootType.CURRENTUSER, _kies20RegRoot, "printlastmethod",
                    1, RegistryValueKind.DWord));
                    _registryInfoDic.Add("outLook_DebugLevel", new RegistryInfo(RootType.CURRENTUSER, _DebugViewerRegRoot, "Level", 
                    3, RegistryValueKind.DWord));
                }
                return _registryInfoDic;
            }
        }
    }
}
