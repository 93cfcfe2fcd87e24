/*
 * Represents one saved backup bundle: BundleInfo describes the whole bundle, and ItemsInfo holds
 * one BatchInformation for each backed-up service. ValidateCanNotTransferService is the main path.
 * For each service it looks up that type's support string and applies an identity rule (platform,
 * model, or device IMEI through IsSameIMEI). SupportVersionCheck and SupportVersionRangeCheck then
 * test the version, and the result is written to the entry's State. Device identifiers are read
 * once and shared across the loop, and the item can also delete its own backup folder.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows;
using System.Xml.Serialization;

using Kies.Locale.Resources;

using Kies.Common.Util;

namespace Kies.Plugin.DeviceHost
{
    public class BatchInfomationItem : BatchObejct
    {
        /// <summary>
        /// Backing store for IsChecked, with a default of false. GetValue and SetValue on it work
        /// because the base type derives from DependencyObject.
        /// </summary>
        public static readonly DependencyProperty IsCheckedProperty = DependencyProperty.Register("IsChecked", typeof(bool), typeof(BatchInfomationItem), new UIPropertyMetadata(false));
        
        public BatchInformation BundleInfo { get; set;  }
        public List<BatchInformation> ItemsInfo { get; set; }

        /// <summary>
        /// Read from the bundle-level information, so BundleInfo must be a
        /// BatchServiceBuldleInformation; otherwise the as cast gives null and the read throws. It
        /// is left out of XML because it is derived.
        /// </summary>
        [XmlIgnore]
        public DateTime SavedTime
        {         
            get { return (BundleInfo as BatchServiceBuldleInformation).SavedTime ;  }
        }

        [XmlIgnore]
        public DateTime LoadedTime
        {
            get { return (BundleInfo as BatchServiceBuldleInformation).LoadedTime ; }
        }
               
        /// <summary>
        /// UI selection state, kept out of XML so it is not stored with the backup list.
        /// </summary>
        [XmlIgnore]
        public bool IsChecked
        {
            get { return (bool)GetValue(IsCheckedProperty); }
            set { SetValue(IsCheckedProperty, value); }
        }


        public BatchInfomationItem() 
            : base()
        {
            ItemsInfo = new List<BatchInformation>();
        }

        /// <summary>
        /// Deletes the bundle folder and everything under it. Any failure, such as a missing
        /// folder, is only logged, so callers cannot tell whether the delete worked.
        /// </summary>
        internal void CleanUptheBackupFolder()
        {
            try
            {
                System.IO.Directory.Delete(this.BundleInfo.FolderPath, true);
            }
            catch (Exception e)
            {
                OBRARENLogger.Log(e.ToString());
            }
        }


        /// <summary>
        /// Returns Pass or CanNotTransfer for one service's backup version. For bnr support
        /// strings, a version that contains a double slash is cut at its first slash. For
        /// MtpUtilData, a null version is treated as "1.0" before the range check.
        /// </summary>
        BatchServiceState SupportVersionCheck(string BackupVersion, string SupportDic)
        {
            /* [Common] following rules is applied to .bnr format, mtp utility data, and MessageInformation
             *  1 - comparison.
             */ 

            /* [Common] Remove if slash is exist in the Backuped Version.
             * this is for adding Increased version in next version Kies.       
             */

            if ((SupportDic.Contains("bnr")) && (BackupVersion.Contains("//")))
                {
                    string[] tempVersion = BackupVersion.Split('/');
                    BackupVersion = tempVersion[0]; //Only applied to major release version, which is exist x.y format.
                }
            else if ((SupportDic.Contains("MtpUtilData")) && (BackupVersion == null))
            {
                int i=0;
                if ((++i)==1)
                    BackupVersion="1.0";
            }
            /* [Common] Checks if the backup is supported by this Kies version */
            if (false == SupportVersionRangeCheck(SupportDic, BackupVersion))
                return BatchServiceState.CanNotTransfer;
            return BatchServiceState.Pass;
        }

        /// <summary>
        /// Also used by SupportVersionCheck. SupportDic is split on ';' for a list of exact
        /// versions and on '~' for one inclusive range, and the backup version passes if it matches
        /// either.
        /// </summary>
        public static bool SupportVersionRangeCheck(string SupportDic, string BackupVersion)
        {
            string[] tempSupportDic = SupportDic.Split(';');

            string[] seperatedBySlashDic = SupportDic.Split('~'); 

            float fdicBackupVersion = 0;
            float.TryParse(BackupVersion, out fdicBackupVersion);
            // Versions are compared as tenths truncated to int, so "1.25" and "1.2" both become 12
            // and count as equal. A backup version that does not parse becomes 0.
            int iBackupVersion = (int)(fdicBackupVersion * 10);

            // First pass: any ';' token that parses as a number equal to the backup version
            // passes. For example, "bnr;1.0;;S;D" accepts backup version "1.0".
            foreach (string sDic in tempSupportDic)
            {
                float fdicVersion = 0;
               
                if (float.TryParse(sDic, out fdicVersion))
                {
                    int iVersion = (int)(fdicVersion * 10);
                    if (iVersion.Equals(iBackupVersion))
                    {
                        OBRARENLogger.Log(tempSupportDic[0] + "Pass, Exist Equalversion");
                        return true;
                    }
                }
            }
            // With no '~' only the exact matches above were allowed. More than one '~' falls
            // through to the final false.
            if (seperatedBySlashDic.Length == 1)
            {
                OBRARENLogger.Log(tempSupportDic[0] + "Not Pass, Not Exist Equalversion");
                return false;
            }
            else if (seperatedBySlashDic.Length == 2)
            {
                // A '~' at either end, as in "bnr;1.0~", is treated as a malformed range and
                // fails.
                if ((seperatedBySlashDic[0].Length == 0) || (seperatedBySlashDic[1].Length == 0))
                {
                    OBRARENLogger.Log(tempSupportDic[0] + "Not Pass, Abnormal SupportVersion");
                    return false;
                }
                // The range start is the last ';' token before '~', and the end is the first ';'
                // token after it. For "bnr;1.0~2.0" the begin is 10 and the end is 20, so backup
                // "1.5" (15) passes and "2.1" (21) fails. A bound that does not parse becomes 0.
                string[] rangebegin = seperatedBySlashDic[0].Split(';');
                string[] rangeTo = seperatedBySlashDic[1].Split(';');                

                float fdicbegin = 0;
                float fdicto = 0;
                float.TryParse(rangebegin[rangebegin.Length - 1], out fdicbegin);
                float.TryParse(rangeTo[0], out fdicto);

                int ibegin = (int)(fdicbegin * 10);
                int ito = (int)(fdicto * 10);

                if (ibegin <= iBackupVersion && iBackupVersion <= ito)
                {
                    OBRARENLogger.Log(tempSupportDic[0] + "Pass, Conatins SupportRange");
                    return true;
                }
                OBRARENLogger.Log(tempSupportDic[0] + "Not Pass, Not Conatains SupportRange");
                return false;
            }
            return false;    
        }

        public void ValidateCanNotTransferService(Dictionary<BatchServiceType, string> supDic)
        {        
            // These identifiers persist across loop iterations. They start from the bundle; if the
            // bundle had none, the first device-type item fills them, and once decrypted they are
            // reused for later items.
            string stDevIMEI = this.BundleInfo.BnRIMEI;
            string szDevEIMEI = this.BundleInfo.EIMEI;
            foreach (BatchInformation info in ItemsInfo)
            {
                // A support string containing "bnr" or "MtpUtilData" selects the rule set. The
                // text after its last ';' is the platform, model or device identifier to match.
                // For device rules, the text between the last ";;" and the last ';' is a serial
                // number. In "bnr;1.0;;S;D", D is the identifier and S is the serial.
                if (supDic.ContainsKey(info.Type))
                {
                    OBRARENLogger.Log("[BatchInformation]  Type:" + info.Type + "SupportDic: " + supDic[info.Type].ToString(), Kies.Interface.Util.LOG_LEVEL.RELEASE);

                    /* [Common] Check for similar validation logics in .bnr format and backup utility */
                    if (supDic[info.Type].Contains("bnr"))
                    {
                        // BnRType is matched case-insensitively. A type other than platform,
                        // custom or device sets no state here, so the state the item already had
                        // decides whether the version check below runs.
                        if (info.BNRInformation.BnRType.ToLower().Equals("platform"))
                        {
                            if ((info.BNRInformation.BnRPlatform != null) && (info.BNRInformation.BnRPlatform.Equals(supDic[info.Type].Substring(supDic[info.Type].LastIndexOf(";")+1))))
                                info.State = BatchServiceState.Pass;
                            else
                                info.State = BatchServiceState.CanNotTransfer;

                            OBRARENLogger.Log("[BatchInformation]  PF:" + info.BNRInformation.BnRPlatform + " State:" + info.State.ToString(), Kies.Interface.Util.LOG_LEVEL.RELEASE);
                        }
                        else if (info.BNRInformation.BnRType.ToLower().Equals("custom"))
                        {
                            // Custom backups pass only when the bundle's model name exactly equals
                            // the identifier after the last ';'.
                            if ((this.BundleInfo as BatchServiceBuldleInformation).ModelName.Equals(supDic[info.Type].Substring(supDic[info.Type].LastIndexOf(";")+1)))
                                info.State = BatchServiceState.Pass;
                            else
                                info.State = BatchServiceState.CanNotTransfer;
                            OBRARENLogger.Log("[BatchInformation]  MODEL:" + (this.BundleInfo as BatchServiceBuldleInformation).ModelName + " State:" + info.State.ToString(), Kies.Interface.Util.LOG_LEVEL.RELEASE);
                        }
                        else if (info.BNRInformation.BnRType.ToLower().Equals("device"))
                        {
                            if (stDevIMEI == null)
                            {                           
                                stDevIMEI = info.BNRInformation.BnRIMEI;
                                szDevEIMEI = info.BNRInformation.EIMEI;
                            }
                            // A non-null EIMEI marks the IMEI as encrypted; if decryption fails,
                            // the encrypted text is still compared. Clearing the marker stops
                            // later device items in this call from decrypting the already
                            // decrypted value again.
                            if (szDevEIMEI != null)
                            {
                                /*AES256 Decryption*/
                                try
                                {
                                    string decryptedIMEI = AES.Decrypt(stDevIMEI);
                                    OBRARENLogger.Log("[IMEI decrypted]");
                                    stDevIMEI = decryptedIMEI;
                                }
                                catch (Exception ex)
                                {
                                    OBRARENLogger.Log("[Decrypt IMEI failed]BnrIMEI = " + stDevIMEI + "[Exeption:]" + ex.Message);
                                }
                                szDevEIMEI = null;
                            }
                            // The arguments are the backup's IMEI, the identifier after the last
                            // ';', and the serial between ";;" and the last ';'.
                            if (IsSameIMEI(stDevIMEI, 

                                supDic[info.Type].Substring(supDic[info.Type].LastIndexOf(";")+1),
                                supDic[info.Type].Substring(supDic[info.Type].LastIndexOf(";;")+2, (supDic[info.Type].LastIndexOf(";") - supDic[info.Type].LastIndexOf(";;")-2))))
                                info.State = BatchServiceState.Pass;
                            else
                                info.State = BatchServiceState.CanNotTransfer;
                            OBRARENLogger.Log("[BatchInformation]  IMEI:" + info.BNRInformation.BnRIMEI + " State:" + info.State.ToString(), Kies.Interface.Util.LOG_LEVEL.RELEASE);
                        }
            
                        // The version check runs only on items that passed the identity rule. It
                        // can turn Pass into CanNotTransfer, but it never turns CanNotTransfer
                        // into Pass.
                        if(info.State == BatchServiceState.Pass)
                            info.State = SupportVersionCheck(info.BNRInformation.BnRVersion , supDic[info.Type]);
                        else
                            OBRARENLogger.Log(info.Type + " : Not need VersionCheck. Case 0");
                    }
                    else if (supDic[info.Type].Contains("MtpUtilData"))
                    {
                        // A null type is replaced by an empty string so the ToLower calls below do
                        // not throw. An empty or unknown type then reaches the final else and
                        // passes.
                        if (info.BNRInformation.BnRType == null)
                        {
                            info.BNRInformation.BnRType = "";
                        }
                        // "all" passes without any identity check.
                        if (info.BNRInformation.BnRType.ToLower().Equals("all"))
                        {
                            info.State = BatchServiceState.Pass;
                        }
                        else if (info.BNRInformation.BnRType.ToLower().Equals("platform"))
                        {
                            if ((info.BNRInformation.BnRPlatform != null) && (info.BNRInformation.BnRPlatform.Equals(supDic[info.Type].Substring(supDic[info.Type].LastIndexOf(";")+1))))
                                info.State = BatchServiceState.Pass;
                            else
                                info.State = BatchServiceState.CanNotTransfer;
                        }
                        else if (info.BNRInformation.BnRType.ToLower().Equals("model"))
                        {
                            // MtpUtilData uses "model" where bnr uses "custom"; the model-name
                            // comparison is the same.
                            if ((this.BundleInfo as BatchServiceBuldleInformation).ModelName.Equals(supDic[info.Type].Substring(supDic[info.Type].LastIndexOf(";")+1)))
                                info.State = BatchServiceState.Pass;
                            else
                                info.State = BatchServiceState.CanNotTransfer;
                        }
                        else if (info.BNRInformation.BnRType.ToLower().Equals("device"))
                        {
                            if (stDevIMEI == null)
                            {
                                stDevIMEI = info.BNRInformation.BnRIMEI;
                                szDevEIMEI = info.BNRInformation.EIMEI;
                            }
                            if (szDevEIMEI != null)
                            {
                                /*AES256 Decryption*/
                                try
                                {
                                    string decryptedIMEI = AES.Decrypt(stDevIMEI);
                                    OBRARENLogger.Log("[IMEI decrypted]");
                                    stDevIMEI = decryptedIMEI;
                                }
                                catch (Exception ex)
                                {
                                    OBRARENLogger.Log("[Decrypt IMEI failed]BnrIMEI = " + stDevIMEI + "[Exeption:]" + ex.Message);
                                }
                                szDevEIMEI = null;
                            }
                            if (IsSameIMEI(stDevIMEI,
                                supDic[info.Type].Substring(supDic[info.Type].LastIndexOf(";")+1),
                                supDic[info.Type].Substring(supDic[info.Type].LastIndexOf(";;")+2, (supDic[info.Type].LastIndexOf(";") - supDic[info.Type].LastIndexOf(";;")-2 ))))
                                info.State = BatchServiceState.Pass;
                            else
                                info.State = BatchServiceState.CanNotTransfer;
                        }
                        else
                            info.State = BatchServiceState.Pass;

                        /*[WIFI] block transferring wifi.ebk file*/
                        if (info.Type == BatchServiceType.WIFI &&
                            System.IO.Path.GetExtension(info.FileName).ToLower() == ".ebk")
                        {
                            // This runs after the type rules and before the version check. A WIFI
                            // file with the .ebk extension is blocked whatever its type says, and
                            // its version is not checked.
                            info.State = BatchServiceState.CanNotTransfer;
                        }
                        if (info.State == BatchServiceState.Pass)
                            info.State = SupportVersionCheck(info.BNRInformation.BnRVersion, supDic[info.Type]);
                        else
                            OBRARENLogger.Log(info.Type + " : Not need VersionCheck. Case 0");
                    }
                    /* adding special cases.*/
                    else if ((info.Type == BatchServiceType.SPlanner && System.IO.Path.GetExtension(info.FileName).ToLower() == ".ssca") 
                        || (info.Type == BatchServiceType.Message && System.IO.Path.GetExtension(info.FileName).ToLower() == ".smea"))
                    {
                        // For support strings with neither tag, only these two extensions are
                        // blocked; everything else passes with no type or version check.
                        info.State = BatchServiceState.CanNotTransfer;
                    }
                    else
                        info.State = BatchServiceState.Pass;
                }
                else
                {
                    /* Here, hamndles Memo2, TemplateMemo, Planner, Calendar, Task according to backup/restore rules
                     * 1) S Memo2, S Memo, TemplateMemo2 in 1.6 == S Memo2, S Memo, TemplateMemo2 in 1.7
                     * 2) S Memo2 = TempMemo2
                     * 3) S Planner = Task, Calendar
                     */
                    if ((info.Type == BatchServiceType.Memo && supDic.ContainsKey(BatchServiceType.SMemo)) //Memo -> S Memo
                         || (info.Type == BatchServiceType.Task && supDic.ContainsKey(BatchServiceType.SPlanner))  //Task -> S Planner
                         || (info.Type == BatchServiceType.Calendar && supDic.ContainsKey(BatchServiceType.SPlanner)) //Calendar -> S Planner
                         || (info.Type == BatchServiceType.SPlanner && (supDic.ContainsKey(BatchServiceType.Calendar) || supDic.ContainsKey(BatchServiceType.Task))) //S Planner -> Calendar, Task
                         || (info.Type == BatchServiceType.SMemo2 && (supDic.ContainsKey(BatchServiceType.SNote) || supDic.ContainsKey(BatchServiceType.TMemo2) || supDic.ContainsKey(BatchServiceType.SNote3)) ) //S Memo2 -> S Note, TempMemo2, S Note3
                         || (info.Type == BatchServiceType.SNote && (supDic.ContainsKey(BatchServiceType.SMemo2) || supDic.ContainsKey(BatchServiceType.TMemo2) || supDic.ContainsKey(BatchServiceType.SNote3)) ) //S Note -> S Memo2, TempMemo2, S Note3
                         || (info.Type == BatchServiceType.TMemo2 && (supDic.ContainsKey(BatchServiceType.SMemo2) || supDic.ContainsKey(BatchServiceType.SNote) || supDic.ContainsKey(BatchServiceType.SNote3)) ) //TempMemo2 -> S Memo2, S Note, S Note3
                         || (info.Type == BatchServiceType.Memo && supDic.ContainsKey(BatchServiceType.TMemo2)) //Memo -> TemplateMemo2
                         || (info.Type == BatchServiceType.Memo && supDic.ContainsKey(BatchServiceType.SMemo2))) //Memo -> S Memo2
                    {
                        // Types missing from supDic pass only through the cross-type mappings
                        // above, with no version check. Even then, an S Planner .ssca file stays
                        // blocked.
                        if (info.Type == BatchServiceType.SPlanner && System.IO.Path.GetExtension(info.FileName).ToLower() == ".ssca")
                        {                           
                            info.State = BatchServiceState.CanNotTransfer;
                        }
                        else 
                            info.State = BatchServiceState.Pass;
                    }
                    else
                        info.State = BatchServiceState.CanNotTransfer;
                }
            }
        }
       

        /// <summary>
        /// Returns false for a null or empty backup IMEI. Otherwise it matches when the device IMEI
        /// is non-empty and either string contains the other, or when the backup IMEI equals the
        /// non-empty serial exactly. For example, "A123" and "123" match by containment.
        /// </summary>
        public bool IsSameIMEI(string BnrIMEI, String strDevIMEI, String strDevSerialNumber)
        {
            if (String.IsNullOrEmpty(BnrIMEI))
                return false;

            if (!String.IsNullOrEmpty(strDevIMEI) && BnrIMEI.Contains(strDevIMEI) ||
                (!String.IsNullOrEmpty(strDevIMEI) && strDevIMEI.Contains(BnrIMEI)) ||
                (!String.IsNullOrEmpty(strDevSerialNumber) && BnrIMEI.Equals(strDevSerialNumber)))
            {
                return true;
            }
            return false;
        }

        /// <summary>
        /// Spaces are removed first, and each pair of hex digits becomes one byte, so "0A 1F" gives
        /// 0x0A, 0x1F. An odd digit count makes the last Substring call throw.
        /// </summary>
        public byte[] HexToByte(string msg)
        {
            msg = msg.Replace(" ", "");
            byte[] comBuffer = new byte[msg.Length / 2];
            for (int i = 0; i < msg.Length; i += 2)
                comBuffer[i / 2] = (byte)Convert.ToByte(msg.Substring(i, 2), 16);
            return comBuffer;
        }
    }
}
