/*
 * Builds the licence summary shown for a protected media file as a list of header and content
 * pairs. GetLicenseInfo creates one DRMManager and passes it, with the path, to each checker in
 * _drmCheckers in turn. The first checker whose DRMManager.GetDRMType call matches its own scheme
 * returns the list, and the rest are skipped. The SyteBex checker turns the SDK's rights window
 * into playback and device-export texts, while the WMDRM checker reads three licence-state
 * properties through WMAFileInfo. A null result means no scheme matched or every check threw.
 */
using System.Collections.Generic;
using System;
using Kies.Common.Util;
using Kies.Locale.Resources;

namespace Kies.Common.Metadata.DRM
{
    public class DRMInfoHelper
    {
        /// <summary>
        /// Checkers that GetLicenseInfo tries in order; each returns null when the file is not its
        /// scheme, which lets the loop fall through to the next one.
        /// </summary>
        private List<Func<DRMManager, string, List<DRMInfoProperty>>> _drmCheckers;

        /// <summary>
        /// 생성자
        /// </summary>
        public DRMInfoHelper()
        {
            // SyteBex is tried before WMDRM, so a file both would claim is reported as SyteBex.
            _drmCheckers = new List<Func<DRMManager, string, List<DRMInfoProperty>>>()
            {
                GetSyteBexLicenseInfos, // sytebex
                GetWMDRMLicenseInfo,    // wmdrm
            };
        }


        /// <summary>
        /// SyteBex DRM을 Check하여 라이선스 정보를 가져온다.
        /// </summary>
        /// <param name="filePath">라이선스를 Check하려는 파일 경로</param>
        /// <returns>sytebex drm이 아니라면 null을 리턴한다.</returns>
        private List<DRMInfoProperty> GetSyteBexLicenseInfos(DRMManager drmManager, string filePath)
        {
            // Both texts start empty and are filled by the rights classification below; a result
            // with no switch arm keeps whatever the date branch set.
            string playBackLicense = string.Empty;
            string syncLicense = string.Empty;
            
            try
            {                
                DRMManager drm = drmManager;
                if (drm.GetDRMType(filePath) == (int)DRMManager._enumDRMType.SyteBex)
                {
                    int result = 0;
                    long tmBegin = 0;
                    long tmExpire = 0;

                    // GetRights reports times as seconds since 1970 UTC; if the call itself fails,
                    // both entries read as no right.
                    if (drm.GetRights(filePath, out bool bLicExpired, out int nPlayCount, out tmBegin, out tmExpire))
                    {
                        if (bLicExpired)
                        {
                            result = 0;
                        }
                        else if (tmBegin == tmExpire)
                        {
                            // Equal begin and expire values are treated as a licence with no time
                            // limit, reported as unlimited for both rows below.
                            result = 4;
                        }
                        else
                        {
                            // Seconds are scaled by 10000000 ticks per second, and
                            // 116444736000000000 (the 100-nanosecond ticks from 1601 to 1970) is
                            // added to give a Windows file time; e.g. tmBegin 0 becomes 1 January
                            // 1970 UTC.
                            DateTime dtBegin = DateTime.FromFileTimeUtc(10000000 * tmBegin + 116444736000000000);
                            DateTime dtEnd = DateTime.FromFileTimeUtc(10000000 * tmExpire + 116444736000000000);
                            // The same conversion run backwards gives the current time in seconds
                            // since 1970, so it can be compared directly with tmBegin and
                            // tmExpire.
                            long tmS = ((DateTime.Now.ToFileTimeUtc()) - 116444736000000000) / 10000000;

                            playBackLicense = string.Format(Res.MSG_LicenseFromTo, dtBegin.ToShortDateString(), dtEnd.ToShortDateString());

                            // Checked in order: an inverted window or a current time past expiry
                            // gives 0; a window shorter than 20 days (1,728,000 s) gives 2; now
                            // more than 7 days (604,800 s) before expiry gives 3; anything else
                            // gives 1. E.g. a 30-day window checked 10 days in: 10 days is before
                            // day 23, so the result is 3, while a 15-day window is always 2.
                            if (tmExpire < tmBegin || tmS > tmExpire)
                                result = 0;
                            else if (tmExpire - tmBegin < 20 * 24 * 60 * 60)
                                result = 2;
                            else if (tmS < tmExpire - 7 * 24 * 60 * 60)
                            {
                                // The sync end is the expiry date at 23:59:59 moved back seven
                                // days, so a licence ending on the 20th shows sync up to the 13th.
                                DateTime tmp = new DateTime(dtEnd.Year, dtEnd.Month, dtEnd.Day, 23, 59, 59);
                                tmp = tmp.AddDays(-7);
                                syncLicense = string.Format(Res.MSG_LicenseFromTo, dtBegin.ToShortDateString(), tmp.ToShortDateString());
                                result = 3;
                            }
                            else
                                result = 1;
                        }

                        // Only results 0, 1, 2 and 4 overwrite the texts; result 3 has no arm and
                        // keeps the two ranges set above, and result 1 keeps the full playback
                        // range but gives no sync right.
                        switch (result)
                        {
                            case 0:
                                {
                                    playBackLicense = Res.MSG_NoRightLicense;
                                    syncLicense = Res.MSG_NoRightLicense;
                                    break;
                                }
                            case 1:
                                {
                                    syncLicense = Res.MSG_NoRightLicense;
                                    break;
                                }

                            case 2:
                                {
                                    syncLicense = playBackLicense;
                                    break;
                                }
                            case 4:
                                {
                                    playBackLicense = Res.MSG_UnlimitLicense;
                                    syncLicense = Res.MSG_UnlimitLicense;
                                    break;
                                }
                        }
                    }
                    else
                    {
                        playBackLicense = Res.MSG_NoRightLicense;
                        syncLicense = Res.MSG_NoRightLicense;
                    }

                    // Two rows, playback then export to device, are returned for every SyteBex
                    // file, even when its rights could not be read.
                    List<DRMInfoProperty> propertyList = new List<DRMInfoProperty>();
                    propertyList.Add(new DRMInfoProperty()
                    {
                        Header = Res.MNU_PlayBack,  // Playback
                        Content = playBackLicense,
                    });

                    propertyList.Add(new DRMInfoProperty()
                    {
                        Header = Res.MNU_ExportToDevice,  // Sync
                        Content = syncLicense,
                    });

                    return propertyList;
                }
            }
            catch (Exception ex)
            {
                // An exception is logged and the method returns null, so GetLicenseInfo moves on
                // to the WMDRM checker.
                OBRARENLogger.Log(ex.ToString());
            }

            return null;
        }

        /// <summary>
        /// WMDRM을 Check하여 라이선스 정보를 가져온다.
        /// </summary>
        /// <param name="filePath">라이선스를 Check하려는 파일 경로</param>
        /// <returns>wmdrm이 아니라면 null을 리턴한다.</returns>
        private List<DRMInfoProperty> GetWMDRMLicenseInfo(DRMManager drmManager, string filePath)
        {

            try
            {
                DRMManager drm = drmManager;
                // Only files that GetDRMType classes as MSDRM get here, which means .wma or .wmv
                // files whose metadata reports MediaProperty 1.
                if (drm.GetDRMType(filePath) == (int)DRMManager._enumDRMType.MSDRM)
                {
                    List<DRMInfoProperty> propertyList = new List<DRMInfoProperty>();
                    // One WMAFileInfo instance serves all three property reads below.
                    WMAFileInfo wmaFileInfo = new WMAFileInfo();
                    propertyList.Add(new DRMInfoProperty()
                    {
                        Header = Res.MNU_PlayBack, // Playback 
                        Content = GetWMDRMPropertyValue(wmaFileInfo, filePath, "LicenseStateData.Play"),
                    });

                    propertyList.Add(new DRMInfoProperty()
                    {
                        Header = Res.MNU_BurnCD,  // Burn To CD
                        Content = GetWMDRMPropertyValue(wmaFileInfo, filePath, "LicenseStateData.PlaylistBurn"),
                    });

                    propertyList.Add(new DRMInfoProperty()
                    {
                        Header = Res.MNU_ExportToDevice,  // Export To DEVICE
                        Content = GetWMDRMPropertyValue(wmaFileInfo, filePath, "LicenseStateData.Copy"),
                    });

                    return propertyList;
                }
            }
            catch (Exception ex)
            {
                OBRARENLogger.Log(ex.ToString());
            }
            
            return null;
        }

        /// <summary>
        /// Returns whatever TryGetLicenseState leaves in its out value for the named licence-state
        /// property; its success flag is not consulted.
        /// </summary>
        public string GetWMDRMPropertyValue(WMAFileInfo wmaFileInfo, string filePath, string propertyName)
        {
            WMAFileInfo wmainfo = wmaFileInfo;
            string propertyValue = string.Empty;

            wmainfo.TryGetLicenseState(filePath, propertyName, out propertyValue);

            return propertyValue;
        }

        /// <summary>
        /// ToString joins the two texts as "Header : Content", one line per row.
        /// </summary>
        public struct DRMInfoProperty
        {
            public string Header { get; set; }
            public string Content { get; set; }

            public override string ToString() => string.Format("{0} : {1}", Header, Content);
        }

        public List<DRMInfoProperty> GetLicenseInfo(string filePath)
        {
            // One manager is shared by every checker, and each checker classifies the file again
            // through it.
            DRMManager manager = new DRMManager();

            foreach (var checker in this._drmCheckers)
            {
                List<DRMInfoProperty> propertyList = checker(manager, filePath);
                if (propertyList != null)
                    return propertyList;
            }

            // Null when no checker recognised the file or each one threw.
            return null;
        }

        /// <summary>
        /// True when the WMA metadata reports MediaProperty 1, the same test GetDRMType uses to
        /// mark a file as MSDRM; the result rests on MediaProperty alone, not on the return value
        /// of GetFileInfo.
        /// </summary>
        public bool IsWMDRMLicenseExists(string filepath)
        {
            WMAFileInfo info = new WMAFileInfo();
            Kies.Interface.Multimedia.MusicInfo newMusicInfo = new Kies.Interface.Multimedia.MusicInfo(filepath);
            info.GetFileInfo(ref newMusicInfo);
            if (newMusicInfo.MediaProperty == 1)
            {
                return true;
            }
            return false;
        }
    }
}
