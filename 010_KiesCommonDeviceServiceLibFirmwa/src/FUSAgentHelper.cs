/*
 * Forwards every IFirmwareUpdateAgent call to a firmware-update agent object created at runtime
 * from a DLL under the working folder. The constructor loads the assembly once and keeps the
 * created object and its type. Each method then finds a method on that type by reflection and
 * casts the boxed return value. In most cases that method has the same name; the Obex checks drop
 * the FUS prefix. Ref and out parameters are emulated by reading the args array back after Invoke.
 * The two GetUpdateInfo methods copy the agent's result object into a local FUSUpdateInfo by
 * matching field names. Instance lazily builds one shared helper.
 */
namespace Kies.Common.DeviceServiceLib.FirmwareUpdate.FirmwareUpdateAgentHelper
{
    using System;
    using System.Reflection;
    using Kies.Common.Util;

    public partial class FUSAgentHelper : IFirmwareUpdateAgent
    {
        /// <summary>
        /// Shared helper returned by Instance. It stays null after a failed construction, so every
        /// later Instance read tries the load again.
        /// </summary>
        private static IFirmwareUpdateAgent _instance;
        /// <summary>
        /// Full path of the agent DLL, built once in the constructor from WorkingFolderPath.
        /// </summary>
        private readonly string FUSAgentPath;
        /// <summary>
        /// Working folder with a guaranteed trailing backslash.
        /// </summary>
        private readonly string WorkingFolderPath;
        /// <summary>
        /// Agent object created from the loaded assembly; every forwarded call targets it.
        /// </summary>
        private object AgentInstance;
        /// <summary>
        /// Runtime type of AgentInstance, used for every GetMethod lookup because the agent's type
        /// is not known at compile time.
        /// </summary>
        private Type AgentType;

        /// <summary>
        /// Returns null when construction throws, so callers get null rather than an exception
        /// while the agent DLL cannot be loaded.
        /// </summary>
        public static IFirmwareUpdateAgent Instance
        {
            get 
            {
                if (FUSAgentHelper._instance == null)
                {
                    try
                    {
                        FUSAgentHelper._instance = new FUSAgentHelper();
                    }
                    catch (Exception)
                    {
                        // The exception is swallowed and only logged, leaving _instance null.
                        OBRARENLogger.Log("FUSAgentHelper Create Fail.");
                    }
                }
                return FUSAgentHelper._instance;
            }
        }

        /// <summary>
        /// Any failure here propagates to Instance, which catches it. That covers a missing DLL or
        /// a failed load. It also covers an unknown type name, because CreateInstance then returns
        /// null and the GetType call throws.
        /// </summary>
        public FUSAgentHelper()
        {
            this.WorkingFolderPath = RegistryManager.GetValue(string.Empty, "WorkingFolder", Environment.CurrentDirectory);
            // Without the separator, a registry value of "C:\Kies" would yield
            // "C:\KiesExternal\..." instead of "C:\Kies\External\...".
            if (!this.WorkingFolderPath.EndsWith(@"\"))
            {
                this.WorkingFolderPath = this.WorkingFolderPath + @"\";
            }
            this.FUSAgentPath = this.WorkingFolderPath + @"External\FirmwareUpdate\FirmwareUpdateAgent.dll";
            // LoadFile loads from this exact path rather than by assembly name.
            Assembly assembly = Assembly.LoadFile(this.FUSAgentPath);
            this.AgentInstance = assembly.CreateInstance("FirmwareUpdate.Agent.FirmwareUpdateAgent");
            this.AgentType = this.AgentInstance.GetType();
        }

        public bool Initialize(string DeviceID, string ModelName, string DisplayName, string SwBinVersion, string HidBinVersion, string ProductCode, string NationCode, string DevicePlatform, string IsPhoneSave, string PhoneNumber, string SecurityID, string SecurityPassword, string EmergencyOTPCode, int type, string IMEI, FUSUpdateBinaryType updateBinaryType, string MNC, string GALSAREN)
        {
            // The lookup uses the exact 18-parameter signature, with ints where this interface has
            // the enum. If the agent lacks this signature, GetMethod returns null and the Invoke
            // call below throws.
            MethodInfo method = this.AgentType.GetMethod("Initialize", new Type[] { typeof(string), typeof(string), typeof(string), typeof(string), typeof(string), typeof(string), typeof(string), typeof(string), typeof(string), typeof(string), typeof(string), typeof(string), typeof(string), typeof(int), typeof(string), typeof(int), typeof(string), typeof(string) });
            // The SecurityID, SecurityPassword and EmergencyOTPCode slots are sent as empty
            // strings, and type as 0, whatever the caller passed. The enum is sent as its number,
            // so FactoryBinary arrives as 1.
            object[] args = new object[] { DeviceID, ModelName, DisplayName, SwBinVersion, HidBinVersion, ProductCode, NationCode, DevicePlatform, IsPhoneSave, PhoneNumber, "", "", "", 0, IMEI, (int)updateBinaryType, MNC, GALSAREN };
            // The unboxing cast requires the agent to return a bool.
            return (bool)method.Invoke(this.AgentInstance, args);
        }

        /// <summary>
        /// Calls the agent's GetUpdateInfo_ZLog and copies the public fields of its result into a
        /// new FUSUpdateInfo by name. Unrecognised agent fields are ignored. Fields the agent lacks
        /// keep their defaults, so ErrorCode stays 29 if the agent has no ErrorCode field. The
        /// mapping matches GetUpdateInfo, so both switches must be changed together.
        /// </summary>
        public FUSUpdateInfo GetUpdateInfo_ZLog(FUSUpdateBinaryType binaryType)
        {
            // Lookup is by name alone, so it needs exactly one agent method of this name.
            MethodInfo method = this.AgentType.GetMethod("GetUpdateInfo_ZLog");
            object[] args = new object[] { binaryType };
            object obj2 = method.Invoke(this.AgentInstance, args);
            FUSUpdateInfo fusupdateInfo = new FUSUpdateInfo();
            // The agent's result type is only known at runtime, so its fields are read
            // reflectively.
            Type type = obj2.GetType();
            foreach (FieldInfo info2 in type.GetFields())
            {
                switch (info2.Name)
                {
                    case "LatestDisplayVersion":
                        fusupdateInfo.LatestDisplayVersion = (string)info2.GetValue(obj2);
                        break;

                    case "CurrentDisplayVersion":
                        fusupdateInfo.CurrentDisplayVersion = (string)info2.GetValue(obj2);
                        break;

                    case "IsAlarmNotify":
                        fusupdateInfo.IsAlarmNotify = (bool)info2.GetValue(obj2);
                        break;

                    case "ErrorCode":
                        fusupdateInfo.ErrorCode = (int)info2.GetValue(obj2);
                        break;

                    case "DisplayModelName":
                        fusupdateInfo.DisplayModelName = (string)info2.GetValue(obj2);
                        break;

                    case "factorySupport":
                        // Unboxing into an enum works when the agent field holds an int or any
                        // int-based enum. The number is kept as is, so member order must match on
                        // both sides: an agent value of 2 becomes FusSupport.
                        fusupdateInfo.factorySupport = (FactorySupport)info2.GetValue(obj2);
                        break;

                    case "factoryFileExist":
                        fusupdateInfo.factoryFileExist = (FactoryFileExist)info2.GetValue(obj2);
                        break;

                    case "MRLatestDisplayVersion":
                        fusupdateInfo.MRLatestDisplayVersion = (string)info2.GetValue(obj2);
                        break;

                    case "IsOSMRSupport":
                        fusupdateInfo.IsOSMRSupport = (bool)info2.GetValue(obj2);
                        break;

                    case "ButtonType":
                        fusupdateInfo.ButtonType = (string)info2.GetValue(obj2);
                        break;

                    // The agent's field name nSupportObex differs from the local field name
                    // supportObex.
                    case "nSupportObex":
                        try
                        {
                            // If the value cannot be unboxed as ObexSupport, the error is logged
                            // and supportObex keeps its default, Obex_NotSupportDevice.
                            fusupdateInfo.supportObex = (ObexSupport)info2.GetValue(obj2);
                        }
                        catch
                        {
                            OBRARENLogger.OutputDebugString("This FUSAgent Not Support OBEX");
                        }
                        break;

                    case "nMemorySizeCheck":
                        fusupdateInfo.nMemorySizeCheck = (int)info2.GetValue(obj2);
                        break;

                    case "strMemoryAnnounce":
                        fusupdateInfo.strMemoryAnnounce = (string)info2.GetValue(obj2);
                        break;

                    case "rootingSupport":
                        fusupdateInfo.rootingSupport = (RootingSupport)info2.GetValue(obj2);
                        break;

                    case "nBinarySize":
                        fusupdateInfo.nBinarySize = (int)info2.GetValue(obj2);
                        break;
                }
            }
            return fusupdateInfo;
        }

        /// <summary>
        /// Same field-by-name copy as GetUpdateInfo_ZLog, but it calls the agent's GetUpdateInfo.
        /// </summary>
        public FUSUpdateInfo GetUpdateInfo(FUSUpdateBinaryType binaryType)
        {
            MethodInfo method = this.AgentType.GetMethod("GetUpdateInfo");
            object[] args = new object[] { binaryType };
            object obj2 = method.Invoke(this.AgentInstance, args);
            FUSUpdateInfo fusupdateInfo = new FUSUpdateInfo();
            Type type = obj2.GetType();
            foreach (FieldInfo info2 in type.GetFields())
            {
                switch (info2.Name)
                {
                    case "LatestDisplayVersion":
                        fusupdateInfo.LatestDisplayVersion = (string)info2.GetValue(obj2);
                        break;

                    case "CurrentDisplayVersion":
                        fusupdateInfo.CurrentDisplayVersion = (string)info2.GetValue(obj2);
                        break;

                    case "IsAlarmNotify":
                        fusupdateInfo.IsAlarmNotify = (bool)info2.GetValue(obj2);
                        break;

                    case "ErrorCode":
                        fusupdateInfo.ErrorCode = (int)info2.GetValue(obj2);
                        break;

                    case "DisplayModelName":
                        fusupdateInfo.DisplayModelName = (string)info2.GetValue(obj2);
                        break;

                    case "factorySupport":
                        fusupdateInfo.factorySupport = (FactorySupport)info2.GetValue(obj2);
                        break;

                    case "factoryFileExist":
                        fusupdateInfo.factoryFileExist = (FactoryFileExist)info2.GetValue(obj2);
                        break;

                    case "MRLatestDisplayVersion":
                        fusupdateInfo.MRLatestDisplayVersion = (string)info2.GetValue(obj2);
                        break;

                    case "IsOSMRSupport":
                        fusupdateInfo.IsOSMRSupport = (bool)info2.GetValue(obj2);
                        break;

                    case "ButtonType":
                        fusupdateInfo.ButtonType = (string)info2.GetValue(obj2);
                        break;

                    case "nSupportObex":
                        try
                        {
                            fusupdateInfo.supportObex = (ObexSupport)info2.GetValue(obj2);
                        }
                        catch
                        {
                            OBRARENLogger.OutputDebugString("This FUSAgent Not Support OBEX");
                        }
                        break;

                    case "nMemorySizeCheck":
                        fusupdateInfo.nMemorySizeCheck = (int)info2.GetValue(obj2);
                        break;

                    case "strMemoryAnnounce":
                        fusupdateInfo.strMemoryAnnounce = (string)info2.GetValue(obj2);
                        break;

                    case "rootingSupport":
                        fusupdateInfo.rootingSupport = (RootingSupport)info2.GetValue(obj2);
                        break;

                    case "nBinarySize":
                        fusupdateInfo.nBinarySize = (int)info2.GetValue(obj2);
                        break;
                }
            }
            return fusupdateInfo;
        }

        /// <summary>
        /// Defaults the binary type to 2, which is FUSUpdateBinaryType.None.
        /// </summary>
        public bool StartFUS(int type, string isPhoneSave)
        {
            return this.StartFUS(type, isPhoneSave, 2);
        }

        public bool StartFUS(int type, string isPhoneSave, int updateBinaryType)
        {
            // Explicit parameter types select the three-argument overload on the agent.
            MethodInfo method = this.AgentType.GetMethod("StartFUS", new Type[] { typeof(int), typeof(string), typeof(int) });
            object[] args = new object[] { type, isPhoneSave, updateBinaryType };
            return (bool)method.Invoke(this.AgentInstance, args);
        }

        public int StartFUS_Obex(int type, string isPhoneSave, int updateBinaryType, string strKiesDevconInfo)
        {
            MethodInfo method = this.AgentType.GetMethod("StartFUS_Obex", new Type[] { typeof(int), typeof(string), typeof(int), typeof(string) });
            object[] args = new object[] { type, isPhoneSave, updateBinaryType, strKiesDevconInfo };
            // Returns the agent's int status as is.
            return (int)method.Invoke(this.AgentInstance, args);
        }

        public int PostStartFUS_Obex()
        {
            // A null argument array is passed because the agent method takes no parameters.
            return (int)this.AgentType.GetMethod("PostStartFUS_Obex").Invoke(this.AgentInstance, null);
        }

        public bool IsRecoveryList()
        {
            return (bool)this.AgentType.GetMethod("IsRecoveryList").Invoke(this.AgentInstance, null);
        }

        public bool IsAgentUpdate()
        {
            return (bool)this.AgentType.GetMethod("IsAgentUpdate").Invoke(this.AgentInstance, null);
        }

        public string GetDescriptionString()
        {
            return (string)this.AgentType.GetMethod("GetDescriptionString").Invoke(this.AgentInstance, null);
        }

        public string GetAddDescriptionString()
        {
            return (string)this.AgentType.GetMethod("GetAddDescriptionString").Invoke(this.AgentInstance, null);
        }

        public bool StartUpdateAgent()
        {
            return (bool)this.AgentType.GetMethod("StartUpdateAgent").Invoke(this.AgentInstance, null);
        }

        public bool ShowRecoveryMessageBox()
        {
            return (bool)this.AgentType.GetMethod("ShowRecoveryMessageBox").Invoke(this.AgentInstance, null);
        }

        public bool ShowAgentUpdateMessageBox()
        {
            return (bool)this.AgentType.GetMethod("ShowAgentUpdateMessageBox").Invoke(this.AgentInstance, null);
        }

        /// <summary>
        /// The ref parameter is emulated: Invoke writes the agent's ref value back into the args
        /// array. If false goes in and the agent sets it to true, args[4] becomes true and so does
        /// doNotNotify.
        /// </summary>
        public bool ShowNoticeWindows(string displayModelName, string currentVersion, string latestVersion, string latestMRVersion, ref bool doNotNotify)
        {
            MethodInfo method = this.AgentType.GetMethod("ShowNoticeWindows");
            object[] args = new object[] { displayModelName, currentVersion, latestVersion, latestMRVersion, doNotNotify };
            bool flag = (bool)method.Invoke(this.AgentInstance, args);
            // Index 4 is the fifth argument, doNotNotify.
            doNotNotify = (bool)args[4];
            return flag;
        }

        public bool ShowNormalCautionWindow(out bool isSave)
        {
            MethodInfo method = this.AgentType.GetMethod("ShowNormalCautionWindow");
            // The out parameter is set before boxing because the array slot needs a value and C#
            // requires the assignment.
            isSave = false;
            object[] args = new object[] { isSave };
            bool flag = (bool)method.Invoke(this.AgentInstance, args);
            // Reads back the value the agent wrote to its by-reference parameter.
            isSave = (bool)args[0];
            return flag;
        }

        public bool ShowSizeCheckPopup(string dataMemory, long internalFreeSize)
        {
            MethodInfo method = this.AgentType.GetMethod("ShowSizeCheckPopup");
            // internalFreeSize is boxed as long, so the agent parameter must be a long.
            object[] args = new object[] { dataMemory, internalFreeSize };
            return (bool)method.Invoke(this.AgentInstance, args);
        }

        public bool ShowBatLevelCheckPopup(string batLevel)
        {
            MethodInfo method = this.AgentType.GetMethod("ShowBatLevelCheckPopup");
            object[] args = new object[] { batLevel };
            return (bool)method.Invoke(this.AgentInstance, args);
        }

        public void ShowSDCardCheckPopup()
        {
            this.AgentType.GetMethod("ShowSDCardCheckPopup").Invoke(this.AgentInstance, null);
        }

        public void Terminate()
        {
            this.AgentType.GetMethod("Terminate").Invoke(this.AgentInstance, null);
        }

        public bool Predownload(bool p)
        {
            MethodInfo method = this.AgentType.GetMethod("Predownload", new Type[] { typeof(bool) });
            object[] args = new object[] { p };
            return (bool)method.Invoke(this.AgentInstance, args);
        }


       public bool SetupFUS()
        {
            return (bool)this.AgentType.GetMethod("SetupFUS").Invoke(this.AgentInstance, null);
        }

        public bool ContinueBackupFlgFromWeb()
        {
            return (bool)this.AgentType.GetMethod("ContinueBackupFlgFromWeb").Invoke(this.AgentInstance, null);
        }

        /// <summary>
        /// Unlike the other forwarders, this method catches any failure of the agent call itself.
        /// That covers a missing method, an exception from the agent or a bad cast, and the method
        /// then logs and returns 0. A result of 0 therefore means either failure or an agent result
        /// of 0.
        /// </summary>
        public int SendBackUpFailLog(int nBackupStatus)
        {
            OBRARENLogger.OutputDebugString("Call SendBackUpFailLog");
            MethodInfo method;
            object[] args;
            int retValue;
            try
            {
                method = this.AgentType.GetMethod("SendBackUpFailLog", new Type[] { typeof(int) });
                args = new object[] { nBackupStatus };
                retValue = (int)method.Invoke(this.AgentInstance, args);
            }
            catch
            {
                OBRARENLogger.OutputDebugString("Fail(Exception) SendBackUpFailLog");
                retValue = 0;
            }
            return retValue;
        }

        /// <summary>
        /// Each overload is looked up by name and parameter types. With two overloads in the agent,
        /// GetMethod by name alone would throw, so both overloads pass explicit types.
        /// </summary>
        public bool ShowFactoryBinaryUpdateCautionView()
        {
            return (bool)this.AgentType.GetMethod("ShowFactoryBinaryUpdateCautionView", Type.EmptyTypes).Invoke(this.AgentInstance, null);
        }

        public bool ShowFactoryBinaryUpdateCautionView(string strDisplayModelName)
        {
            MethodInfo method = this.AgentType.GetMethod("ShowFactoryBinaryUpdateCautionView", new Type[] { typeof(string) });
            object[] args = new object[] { strDisplayModelName };
            return (bool)method.Invoke(this.AgentInstance, args);
        }

        /// <summary>
        /// Lookup is by name alone; the three strings go in the order given.
        /// </summary>
        public bool ShowFactoryCheckUpdateVersionPopup(string displayModelName, string currentVersion, string latestVersion)
        {
            MethodInfo method = this.AgentType.GetMethod("ShowFactoryCheckUpdateVersionPopup");
            object[] args = new object[] { displayModelName, currentVersion, latestVersion };
            return (bool)method.Invoke(this.AgentInstance, args);
        }

        public bool ShowSNCheckForFbUpgrade()
        {
            return (bool)this.AgentType.GetMethod("ShowSNCheckForFbUpgrade").Invoke(this.AgentInstance, null);
        }

        public void ShowFactoryNotSupportPopup(string modelname)
        {
            // Explicit types pick the single-string form of the agent method.
            MethodInfo method = this.AgentType.GetMethod("ShowFactoryNotSupportPopup", new Type[] { typeof(string) });
            object[] args = new object[] { modelname };
            method.Invoke(this.AgentInstance, args);
        }

        public int ShowCheckBackupView(FUSUpdateBinaryType updateBinaryType)
        {
            MethodInfo method = this.AgentType.GetMethod("ShowCheckBackupView");
            // The enum is passed boxed as FUSUpdateBinaryType, not converted to int as in
            // Initialize.
            object[] args = new object[] { updateBinaryType };
            object retValue = method.Invoke(this.AgentInstance, args);
            // Returns the agent's int as is.
            return (int)retValue;
        }

        public bool QueryLatestMP3PVersionFromServer(string strModelName, string strDevicePlatform, string strCurrentFirmwareVersion, string strBuyerCode, string strProductNumber, out string strRecvDocument)
        {
            // Preset to an empty string so the array slot holds a value before Invoke.
            strRecvDocument = "";
            MethodInfo method = this.AgentType.GetMethod("QueryLatestMP3PVersionFromServer");
            object[] args = new object[] { strModelName, strDevicePlatform, strCurrentFirmwareVersion, strBuyerCode, strProductNumber, strRecvDocument };
            object retValue = method.Invoke(this.AgentInstance, args);
            // The agent writes its result into slot 5. The as cast yields null if that slot does
            // not hold a string.
            strRecvDocument = args[5] as string;
            return (bool)retValue;
        }

        public bool StartMP3PFus(string strModelName, string strDevicePlatform, string strCurrentFirmwareVersion, string strBuyerCode, string strProductNumber, string strTargetExternalDriveName)
        {
            MethodInfo method = this.AgentType.GetMethod("StartMP3PFus");
            object[] args = new object[] { strModelName, strDevicePlatform, strCurrentFirmwareVersion, strBuyerCode, strProductNumber, strTargetExternalDriveName };
            object retValue = method.Invoke(this.AgentInstance, args);
            return (bool)retValue;
        }

        public void SendGLogAgent()
        {
            MethodInfo method = this.AgentType.GetMethod("SendGLogAgent");
            method.Invoke(this.AgentInstance, null);
        }

        public bool FUSObexBatteryCheck(string strBatteryCheck)
        {
            // The agent method is named ObexBatteryCheck, without the FUS prefix.
            MethodInfo method = this.AgentType.GetMethod("ObexBatteryCheck", new Type[] { typeof(string) });
            object[] args = new object[] { strBatteryCheck };
            object retValue = method.Invoke(this.AgentInstance, args);
            return (bool)retValue;
        }

        public bool FUSObexMemSizeCheck(int nMemorySizeType, string strMemSizeCheck)
        {
            // Maps to the agent's ObexMemSizeCheck with an int and a string.
            MethodInfo method = this.AgentType.GetMethod("ObexMemSizeCheck", new Type[] { typeof(int), typeof(string) });
            object[] args = new object[] { nMemorySizeType, strMemSizeCheck };
            object retValue = method.Invoke(this.AgentInstance, args);
            return (bool)retValue;
        }

        public int FUSObexRootingCheck(string strRootingCheck)
        {
            // Maps to the agent's ObexRootingCheck and returns its int result.
            MethodInfo method = this.AgentType.GetMethod("ObexRootingCheck", new Type[] { typeof(string) });
            object[] args = new object[] { strRootingCheck };
            object retValue = method.Invoke(this.AgentInstance, args);
            return (int)retValue;
        }

        public void ShowFUSNotEnoughDisk(int nMode, int nNeedSize)
        {
            // The explicit two-int signature must exist on the agent, or Invoke throws on a null
            // method.
            MethodInfo method = this.AgentType.GetMethod("ShowFUSNotEnoughDisk", new Type[] { typeof(int), typeof(int) });
            object[] args = new object[] { nMode, nNeedSize };
            method.Invoke(this.AgentInstance, args);
        }
    }
}
