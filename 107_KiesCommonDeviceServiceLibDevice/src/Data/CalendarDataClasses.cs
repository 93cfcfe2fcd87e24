/*
 * Serializable records for calendar attachments and device capability profiles. CalendarSImageData
 * and CalendarSNoteData take a raw key string from the device. They turn it into device paths that
 * use backslashes. replaceRootPath then strips the memory root and sets isExternalFile, so it must
 * run after a constructor has filled the path properties. SupportType, SupportTodoType and
 * SupportDDayType record which fields a device supports, byte limits and alarm options, and share
 * AlarmInfoData, DetailInfoData and CustomSupportType. CustomSupportType stores recurrence options
 * as two parallel lists matched by position.
 */
using System;
using Kies.Interface.Util;
using System.Collections.Generic;

namespace Kies.Common.DeviceServiceLib.DeviceDataService.Data
{
    /// <summary>
    /// One linked image: the raw key string, the path parsed from it, a local path and an image
    /// buffer string; isExternalFile is filled later by replaceRootPath.
    /// </summary>
    [Serializable]
    public class CalendarSImageData
    {
        /// <summary>
        /// Only replaceRootPath sets this, and only to true; no code in this class sets it back to
        /// false.
        /// </summary>
        public bool isExternalFile;
        /// <summary>
        /// Set only by the two-argument constructor; parsing does not depend on it.
        /// </summary>
        public bool IsNotEncodingDelimeter;

        /// <summary>
        /// Copies the four values as given, with no parsing and no separator conversion.
        /// </summary>
        public CalendarSImageData( string fullImagePath, string devImagePath, string locImagePath, string image)
        {
            FullImagePath = fullImagePath;
            DeviceImagePath = devImagePath;
            LocalImagePath = locImagePath;
            ImageBuffer = image;
        }

        /// <summary>
        /// Example: "PATH=/sdcard/a.jpg;DATE=x" gives PATH at 0 and DATE at 19, so the length is
        /// 19-0-1 = 18. Substring(0,18) is "PATH=/sdcard/a.jpg", which ends up as "\sdcard\a.jpg".
        /// </summary>
        public CalendarSImageData(string fullImagePath)
        {
            FullImagePath = fullImagePath;

            int pathStartIndex = fullImagePath.IndexOf("PATH");
            int dateStartIndex = fullImagePath.IndexOf("DATE");
            // The length runs from the start of PATH to just before DATE, which drops the
            // separator in between. It is computed even when a key is missing, but then it is not
            // used.
            int pathLen = Math.Abs(dateStartIndex - pathStartIndex -1);

            string pathString = "";

            // Both keys must be present for the positional cut; otherwise the string is split on
            // ';' below.
            if (pathStartIndex > -1 && dateStartIndex > -1 && pathLen > 0)
            {
                pathString = fullImagePath.Substring(pathStartIndex, pathLen);
                DeviceImagePath = pathString.Replace("PATH=", "");
                // Device '/' separators become '\', so roots later passed to replaceRootPath must
                // use backslashes to match.
                DeviceImagePath = DeviceImagePath.Replace("/", "\\");
                return;
            }

            pathString = fullImagePath;

            // The fallback expects the PATH field second: with no ';' in the string, stringArr[1]
            // throws IndexOutOfRangeException.
            string[] stringArr = pathString.Split(';');

            DeviceImagePath = stringArr[1].Replace("PATH=", "");
            DeviceImagePath = DeviceImagePath.Replace("/", "\\");
        }

        /// <summary>
        /// Parses exactly as the one-argument constructor does and also records the flag.
        /// </summary>
        public CalendarSImageData(string fullImagePath, bool _isNotEncodingDelimeter)
        {

            FullImagePath = fullImagePath;

            int pathStartIndex = fullImagePath.IndexOf("PATH");
            int dateStartIndex = fullImagePath.IndexOf("DATE");
            int pathLen = Math.Abs(dateStartIndex - pathStartIndex - 1);

            this.IsNotEncodingDelimeter = _isNotEncodingDelimeter;

            string pathString = "";

            if (pathStartIndex > -1 && dateStartIndex > -1 && pathLen > 0)
            {
                pathString = fullImagePath.Substring(pathStartIndex, pathLen);
                DeviceImagePath = pathString.Replace("PATH=", "");
                DeviceImagePath = DeviceImagePath.Replace("/", "\\");
                return;
            }

            pathString = fullImagePath;

            string[] stringArr = pathString.Split(';');

            DeviceImagePath = stringArr[1].Replace("PATH=", "");
            DeviceImagePath = DeviceImagePath.Replace("/", "\\");
        }

        /// <summary>
        /// Leaves every property null; a public parameterless constructor lets serializers such as
        /// XmlSerializer create the object.
        /// </summary>
        public CalendarSImageData()
        {

        }

        public string FullImagePath { get; set; }
        public string DeviceImagePath { get; set; }
        public string LocalImagePath { get; set; }
        public string ImageBuffer { get; set; }

        // 파일 경로의 루트 부분을 사용자 경로에 맞게 변경해준다.
        // 링크된 파일이 내장 메모리에 있을 경우 Internal: 로 표시되고 외장메모리 일 경우 External:"
        // 단말 내 파일 경로에는 Internal: External: 포함되어 있지 않다.
        // intRootPath : 사용자 단말의 내장 메모리 root 경로, extRootPath : 사용자 단말의 외장 메모리 root 경로
        public void replaceRootPath(string intRootPath, string extRootPath)
        {

            KiesLogger.Log("SImagePath before: "+ DeviceImagePath);

            // 전달 받은 값이 null일 경우 하위버전 호환성을 유지하기 위함
            if (string.IsNullOrEmpty(intRootPath) && string.IsNullOrEmpty(extRootPath))
            {
                // Legacy marker mode: "External:\DCIM\a.jpg" becomes "\DCIM\a.jpg" with
                // isExternalFile true. "Internal:" is removed without touching the flag.
                if (this.DeviceImagePath.IndexOf("External:") > -1)
                {
                    this.DeviceImagePath = this.DeviceImagePath.Replace("External:", "");
                    this.isExternalFile = true;
                }

                this.DeviceImagePath = this.DeviceImagePath.Replace("Internal:", "");
            }
            else
            {
                // Only one root being given still takes this branch. A null or empty root is
                // skipped.
                if (!string.IsNullOrEmpty(extRootPath) && this.DeviceImagePath.IndexOf(extRootPath) > -1)
                {
                    // Replace removes every occurrence of the root, not only a leading one. With
                    // root "\storage\extSdCard", "\storage\extSdCard\DCIM\a.jpg" becomes
                    // "\DCIM\a.jpg".
                    this.DeviceImagePath = this.DeviceImagePath.Replace(extRootPath, "");
                    this.isExternalFile = true;
                }
                // Runs after the external check on the already stripped path. So an internal root
                // that is a prefix of the external root, such as "\mnt\sdcard" against
                // "\mnt\sdcard\external_sd", cannot eat part of an external path first.
                if (!string.IsNullOrEmpty(intRootPath) && this.DeviceImagePath.IndexOf(intRootPath) > -1)
                {
                    this.DeviceImagePath = this.DeviceImagePath.Replace(intRootPath, "");
                }
            }

            KiesLogger.Log("SImage after: " + DeviceImagePath);

        }


    }

    /// <summary>
    /// One linked note: the note file path and its thumbnail path, both parsed from a
    /// FILEPATH/IMAGEPATH/PAGENO key string.
    /// </summary>
    [Serializable]
    public class CalendarSNoteData
    {
        public bool isExternalFile;
        public bool IsNotEncodingDelimeter;

        public CalendarSNoteData( string fullImagePath, string devImagePath, string locImagePath, string image  )
        {
            FullImagePath = fullImagePath;
            DeviceImagePath = devImagePath;
            LocalImagePath = locImagePath;
            ImageBuffer = image;
        }

        /// <summary>
        /// Example: "FILEPATH=/a.snb;IMAGEPATH=/a.jpg;PAGENO=1" gives indexes 0, 16 and 33. The
        /// lengths are 15 and 16, which yield "\a.snb" as DeviceImagePath and "\a.jpg" as
        /// DeviceThumbPath.
        /// </summary>
        public CalendarSNoteData(string fullImagePath)
        {
            FullImagePath = fullImagePath;

            int filePathStartIndex = fullImagePath.IndexOf("FILEPATH");
            int imagePathStartIndex = fullImagePath.IndexOf("IMAGEPATH");
            int pageNoStartIndex = fullImagePath.IndexOf("PAGENO");
            int filePathLen = Math.Abs(imagePathStartIndex - filePathStartIndex - 1);
            int imagePathLen = Math.Abs(pageNoStartIndex - imagePathStartIndex - 1);

            string filePathString, imagePathString;

            // All three keys must be present for the positional cut; the PAGENO position only
            // bounds the IMAGEPATH field.
            if (filePathStartIndex > -1 && imagePathStartIndex > -1 && pageNoStartIndex > -1 && filePathLen > 0)
            {
                filePathString = "";
                imagePathString = "";
                filePathString = fullImagePath.Substring(filePathStartIndex, filePathLen);
                imagePathString = fullImagePath.Substring(imagePathStartIndex, imagePathLen);

                DeviceImagePath = filePathString.Replace("FILEPATH=", "");
                DeviceImagePath = DeviceImagePath.Replace("/", "\\");

                DeviceThumbPath = imagePathString.Replace("IMAGEPATH=", "").Replace("/", "\\");


                return;
            }

            // The fallback expects FILEPATH first and IMAGEPATH second; a string with no ';'
            // throws on stringArr[1].
            string[] stringArr = fullImagePath.Split(';');
            DeviceImagePath = stringArr[0].Replace("FILEPATH=", "");
            DeviceImagePath = DeviceImagePath.Replace("/", "\\");

            DeviceThumbPath = stringArr[1].Replace("IMAGEPATH=", "").Replace("/", "\\");

        }

        /// <summary>
        /// Parses exactly as the one-argument constructor does and also records the flag.
        /// </summary>
        public CalendarSNoteData(string fullImagePath, bool _isNotEncodingDelimeter)
        {
            FullImagePath = fullImagePath;
        
            this.IsNotEncodingDelimeter = _isNotEncodingDelimeter;

            int filePathStartIndex = fullImagePath.IndexOf("FILEPATH");
            int imagePathStartIndex = fullImagePath.IndexOf("IMAGEPATH");
            int pageNoStartIndex = fullImagePath.IndexOf("PAGENO");
            int filePathLen = Math.Abs(imagePathStartIndex - filePathStartIndex - 1);
            int imagePathLen = Math.Abs(pageNoStartIndex - imagePathStartIndex - 1);

            string filePathString, imagePathString;

            if (filePathStartIndex > -1 && imagePathStartIndex > -1 && pageNoStartIndex > -1 && filePathLen > 0)
            {
                filePathString = "";
                imagePathString = "";
                filePathString = fullImagePath.Substring(filePathStartIndex, filePathLen);
                imagePathString = fullImagePath.Substring(imagePathStartIndex, imagePathLen);

                DeviceImagePath = filePathString.Replace("FILEPATH=", "");
                DeviceImagePath = DeviceImagePath.Replace("/", "\\");

                DeviceThumbPath = imagePathString.Replace("IMAGEPATH=", "").Replace("/", "\\");

                return;
            }


            string[] stringArr = fullImagePath.Split(';');
            DeviceImagePath = stringArr[0].Replace("FILEPATH=", "");
            DeviceImagePath = DeviceImagePath.Replace("/", "\\");

            DeviceThumbPath = stringArr[1].Replace("IMAGEPATH=", "").Replace("/", "\\");

        }


        /// <summary>
        /// Leaves every property null, so replaceRootPath must not be called on an instance built
        /// this way until both paths are set.
        /// </summary>
        public CalendarSNoteData() { }

        public string FullImagePath { get; set; }
        public string DeviceImagePath { get; set; }
        public string LocalImagePath { get; set; }
        public string ImageBuffer { get; set; }

        /// <summary>
        /// Thumbnail path from the IMAGEPATH field, put through the same root stripping as
        /// DeviceImagePath.
        /// </summary>
        public string DeviceThumbPath { get; set; }
        public string LocalThumbPath { get; set; }
        public string ThumbBuffer { get; set; }

        // 파일 경로의 루트 부분을 사용자 경로에 맞게 변경해준다.
        // 링크된 파일이 내장 메모리에 있을 경우 Internal: 로 표시되고 외장메모리 일 경우 External:"
        // 단말 내 파일 경로에는 Internal: External: 포함되어 있지 않다.
        // intRootPath : 사용자 단말의 내장 메모리 root 경로, extRootPath : 사용자 단말의 외장 메모리 root 경로
        public void replaceRootPath(string intRootPath, string extRootPath)
        {
            // Both paths share isExternalFile. The thumbnail pass can set it to true, or to false
            // through replaceAbnormalDevicePath, so the flag holds whatever the last pass set.
            KiesLogger.Log("FilePath before: "+ DeviceImagePath);
            // checkExternalFile calls IndexOf on the path, so a null path throws
            // NullReferenceException.
            DeviceImagePath = checkExternalFile(DeviceImagePath, intRootPath, extRootPath);
            KiesLogger.Log("FilePath after: " + DeviceImagePath);

            KiesLogger.Log("ThumbPath before: " + DeviceThumbPath);
            DeviceThumbPath = checkExternalFile(DeviceThumbPath, intRootPath, extRootPath);
            KiesLogger.Log("ThumbPath after: " + DeviceThumbPath);
        }

        /// <summary>
        /// Known external-card prefixes in backslash form. replaceAbnormalDevicePath tries them
        /// before the internal list.
        /// </summary>
        static List<string> ExternalMemoryPath = new List<string>() { "\\mnt\\sdcard\\external_sd", "\\mnt\\sdcard\\Storages\\sd", "\\mnt\\sdcard\\extStorages\\SdCard", "\\mnt\\extSdCard", "\\storage\\extSdCard" };
        /// <summary>
        /// "\mnt\sdcard" is a prefix of three external entries, so externals must be stripped
        /// first. "\mnt\sdcard\external_sd\DCIM\a.jpg" becomes "\DCIM\a.jpg" and is flagged
        /// external; it is no longer matched here.
        /// </summary>
        static List<string> InternalMemoryPath = new List<string>() { "\\mnt\\sdcard", "\\storage\\sdcard0" };

        /// <summary>
        /// Returns the path with its root or marker removed and updates isExternalFile on this
        /// instance as a side effect.
        /// </summary>
        string checkExternalFile(string path, string intRootPath, string extRootPath)
        {

            // Records whether a supplied root matched; the built-in prefix lists are used only
            // when neither did.
            bool devicePathReplaced = false;
            // 전달 받은 값이 null일 경우 하위버전 호환성을 유지하기 위함
            if (string.IsNullOrEmpty(intRootPath) && string.IsNullOrEmpty(extRootPath))
            {
                // Legacy marker mode, used when no roots are given; same rules as
                // CalendarSImageData.replaceRootPath.
                if (path.IndexOf("External:") > -1)
                {
                    path = path.Replace("External:", "");
                    this.isExternalFile = true;
                }

                path = path.Replace("Internal:", "");

            }
            else
            {
                // Replace strips every occurrence of the root and marks the file external.
                if (!string.IsNullOrEmpty(extRootPath) && path.IndexOf(extRootPath) > -1)
                {
                    path = path.Replace(extRootPath, "");
                    this.isExternalFile = true;
                    devicePathReplaced = true;
                }
                // Tested after the external root, on the possibly stripped path, for the same
                // prefix-overlap reason as in CalendarSImageData.
                if (!string.IsNullOrEmpty(intRootPath) && path.IndexOf(intRootPath) > -1)
                {
                    path = path.Replace(intRootPath, "");
                    devicePathReplaced = true;
                }
                // Neither root matched, for example when the database holds an absolute path under
                // a different mount point.
                if (!devicePathReplaced)
                {
                    path = replaceAbnormalDevicePath(path);
                }
            }
            return path;
        }

        // DB에 메모리의 절대 경로가 저장되어 있는 경우 알려진 루트 경로를 제거한다.
        string replaceAbnormalDevicePath(string devicePath)
        {
            // The loop keeps going after a match, so the remainder is also tested against the
            // later entries.
            string devPath = devicePath;
            foreach (string devExtPath in ExternalMemoryPath)
            {
                if (devPath.StartsWith(devExtPath))
                {
                    // Remove(0, length) drops only the leading prefix, unlike the Replace calls in
                    // checkExternalFile.
                    devPath = devPath.Remove(0, devExtPath.Length);
                    this.isExternalFile = true;
                }
            }

            foreach (string devIntPath in InternalMemoryPath)
            {
                if (devPath.StartsWith(devIntPath))
                {
                    devPath = devPath.Remove(0, devIntPath.Length);
                    // An internal match clears the flag, overriding a true set earlier in this
                    // call or by an earlier call.
                    this.isExternalFile = false;
                }
            }
            return devPath;
        }


    }

    // 단말에서 지원하는 Memo, Task, Calendar의 정보
    [Serializable]
    public class SupportDataFieldWrapper
    {
        /// <summary>
        /// Pairs a display string and a ScheduleEnumType value with the SupportType profile for
        /// that schedule kind.
        /// </summary>
        public string TypeString { get; set; }
        public ScheduleEnumType TypeValue { get; set; }
        public SupportType SupportDataField { get; set; }

        public SupportDataFieldWrapper(string typeString, ScheduleEnumType typeValue, SupportType supportDataField)
        {
            this.TypeString = typeString;
            this.TypeValue = typeValue;
            this.SupportDataField = supportDataField;

        }

        public SupportDataFieldWrapper()
        {
        }
    }

    [Serializable]
    // 단말에서 지원하는 알람 정보에 대한 데이터 정의
    public class AlarmInfoData
    {
        public bool IsBooleanType { get; set; }

        public string Name { get; set; }
        public string DisplayName { get; set; }
        public string Value { get; set; }

        public string Type { get; set; }

    }

    [Serializable]
    // 단말에서 지원하는 세부 정보에 대한 데이터 정의
    public class DetailInfoData
    {
        public string Name { get; set; }
        public string DisplayName { get; set; }
        public string Value { get; set; }

        public string Type { get; set; }

    }

    [Serializable]
    // 단말에서 지원하는 캘린더 타입의 정보
    public class SupportType
    {
        /// <summary>
        /// Every list and the CustomSupportType start out empty rather than null, so callers can
        /// Add without creating them first.
        /// </summary>
        public SupportType()
        {
            this.AlarmTypesArray = new List<string>();
            this.AlarmTimeTypesAray = new List<string>();

            this.RecurrenceTypesArray = new List<string>();
            this.repeatInfoDictionary = new CustomSupportType();

            this.AlarmInfoDatas = new List<AlarmInfoData>();
            this.SensitivityArray = new List<DetailInfoData>();
            this.StatusArray = new List<DetailInfoData>();
        }

        // 해당 옵션 정보에 대한 필드는 단말의 지원 여부를 나타낸다 (true: 지원함, false: 지원하지 않음)
        public bool Category { get; set; }
        public bool Subject { get; set; }
        public bool Location { get; set; }
        public bool Content { get; set; }
        public bool StartDate { get; set; }
        public bool EndDate { get; set; }
        public bool StartTime { get; set; }
        public bool EndTime { get; set; }
        public bool Recurrence { get; set; }

        public bool Alarm { get; set; }
        public bool AllDay { get; set; }
        public bool Sensitivity { get; set; }
        public bool Status { get; set; }
        public bool Holiday { get; set; }

        public bool Attendees { get; set; }

        public bool Priority { get; set; }

        /// <summary>
        /// Options a device offers for the Sensitivity and Status fields.
        /// </summary>
        public List<DetailInfoData> SensitivityArray { get; set; }
        public List<DetailInfoData> StatusArray { get; set; }

        // 필드의 type, string, time, multiline 값의 최대 입력 바이트 수, Byte 정보
        public int SubjectMaxBytes { get; set; }
        public int LocationMaxBytes { get; set; }
        public int ContentMaxBytes { get; set; }
        public int CategoryMaxBytes { get; set; }
        public int AttendeesMaxBytes { get; set; }
        public int MaxCount { get; set; }

        // 알람 관련된 정보의 지원여부와 타입이 도출될수 있도록 관련 파라미터를 추가
        public EnumProfileAlarmSupportDate ProfileAlarmSupportDate { get; set; }       // PROFILE_ALARM_SUPPORT_DATE 에 대한 해당 정보를 지원하는지의 여부와 해당 정보
        public EnumProfileAlarmTimeType ProfileAlarmTimeType { get; set; }             // PROFILE_ALARM_TIME_TYPE 에 대한 해당 정보를 지원하는지의 여부와 해당 정보
        public bool AlarmValue { get; set; }                      // 만일 PROFILE_ALARM_SUPPORT_DATE 와 PROFILE_ALARM_TIME_TYPE 를 모두 지원한다면 true

        public List<string> AlarmTypesArray { get; set; }                         // PROFILE_ALARM_SUPPORT_TYPES 의 값 array
        public List<AlarmInfoData> AlarmInfoDatas { get; set; }

        public List<string> AlarmTimeTypesAray { get; set; }

        public List<string> RecurrenceTypesArray { get; set; }
        /// <summary>
        /// Read through GetValue, which falls back to an all-false RepeatSupportType when a key is
        /// absent.
        /// </summary>
        public CustomSupportType repeatInfoDictionary { get; set; }           // PROFILE_RECURR_SUPPORT_TYPES 의 값 Dictionary

        public bool RecurrenceIsPattern { get; set; }

        public bool IsSupportLunar { get; set; }

        public bool IsSupportIconType { get; set; }
        public bool IsSupportCalendarIcon { get; set; }
        public bool IsSupportRedexclamationmark { get; set; }
        public bool IsSupportGreenexclamationmark { get; set; }
        public bool IsSupportBlueexclamationmark { get; set; }
        public bool IsSupportBouquet { get; set; }
        public bool IsSupportCar { get; set; }
        public bool IsSupportHeart { get; set; }
        public bool IsSupportBeer { get; set; }
        public bool IsSupportStart { get; set; }
        public bool IsSupportBook { get; set; }
        public bool IsSupportYellowflower { get; set; }
        public bool IsSupportMilk { get; set; }
        public bool IsSupportbirthdaycake { get; set; }
        public bool IsSupportPresentbox { get; set; }
        public bool IsSupportRedbouquet { get; set; }
        public bool IsSupportCocktail { get; set; }
        public bool IsSupportRabbit { get; set; }
        public bool IsSupportMonkey { get; set; }
        public bool IsSupportBeerbottle { get; set; }
        public bool IsSupportJoystick { get; set; }

    }

    [Serializable]
    // 단말에서 지원하는 Task 타입의 정보
    public class SupportTodoType
    {
        /// <summary>
        /// All lists and the CustomSupportType start out empty rather than null.
        /// </summary>
        public SupportTodoType()
        {
            this.ProrityArray = new List<string>();
            this.DoneArray = new List<string>();
            this.SensitivityArray = new List<DetailInfoData>();
            this.CategoryArray = new List<string>();

            this.AlarmTypesArray = new List<string>();
            this.AlarmTimeTypesAray = new List<string>();

            this.RecurrenceTypesArray = new List<string>();
            this.repeatInfoDictionary = new CustomSupportType();

            this.AlarmInfoDatas = new List<AlarmInfoData>();
        }

        // 해당 옵션 정보에 대한 필드는 단말의 지원 여부를 나타낸다 (true: 지원함, false: 지원하지 않음)
        public bool Title { get; set; }
        public bool Content { get; set; }
        public bool StartDate { get; set; }
        public bool EndDate { get; set; }
        public bool StartTime { get; set; }
        public bool EndTime { get; set; }
        public bool Priority { get; set; }
        public bool Done { get; set; }
        public bool Recurrence { get; set; }

        public bool Alarm { get; set; }
        public bool Sensitivity { get; set; }
        public bool Category { get; set; }

        public bool SuportLunar { get; set; }


        // 필드의 type, string, time, multiline 값의 최대 입력 바이트 수, Byte 정보
        public int TitleMaxBytes { get; set; }
        public int ContentMaxBytes { get; set; }
        public int CategoryMaxBytes { get; set; }

        public List<string> ProrityArray { get; set; }
        public List<string> DoneArray { get; set; }
        public List<DetailInfoData> SensitivityArray { get; set; }

        public List<string> CategoryArray { get; set; }

        // 알람 관련된 정보의 지원여부와 타입이 도출될수 있도록 관련 파라미터를 추가
        public EnumProfileAlarmSupportDate ProfileAlarmSupportDate { get; set; }       // PROFILE_ALARM_SUPPORT_DATE 에 대한 해당 정보를 지원하는지의 여부와 해당 정보
        public EnumProfileAlarmTimeType ProfileAlarmTimeType { get; set; }             // PROFILE_ALARM_TIME_TYPE 에 대한 해당 정보를 지원하는지의 여부와 해당 정보
        public bool AlarmValue { get; set; }                      // 만일 PROFILE_ALARM_SUPPORT_DATE 와 PROFILE_ALARM_TIME_TYPE 를 모두 지원한다면 true

        public List<string> AlarmTypesArray { get; set; }                         // PROFILE_ALARM_SUPPORT_TYPES 의 값 array
        public List<AlarmInfoData> AlarmInfoDatas { get; set; }
        public List<string> AlarmTimeTypesAray { get; set; }

        public List<string> RecurrenceTypesArray { get; set; }
        public CustomSupportType repeatInfoDictionary { get; set; }           // PROFILE_RECURR_SUPPORT_TYPES 의 값 Dictionary
        public bool RecurrenceIsPattern { get; set; }

    }

    [Serializable]
    // 단말에서 지원하는 D-Day 타입의 정보
    public class SupportDDayType
    {
        /// <summary>
        /// Only alarm lists are created: this profile has no recurrence or category members.
        /// </summary>
        public SupportDDayType()
        {
            this.AlarmTypesArray = new List<string>();
            this.AlarmInfoDatas = new List<AlarmInfoData>();
            this.AlarmTimeTypesAray = new List<string>();
        }

        // 해당 옵션 정보에 대한 필드는 단말의 지원 여부를 나타낸다 (true: 지원함, false: 지원하지 않음)

        public bool BeginDate { get; set; }

        public bool EndDate { get; set; }

        public bool Content { get; set; }


        public bool Alarm { get; set; }


        public bool SuportLunar { get; set; }


        // 필드의 type, string, time, multiline 값의 최대 입력 바이트 수, Byte 정보
        public int ContentMaxBytes { get; set; }


        // 알람 관련된 정보의 지원여부와 타입이 도출될수 있도록 관련 파라미터를 추가
        public EnumProfileAlarmSupportDate ProfileAlarmSupportDate { get; set; }       // PROFILE_ALARM_SUPPORT_DATE 에 대한 해당 정보를 지원하는지의 여부와 해당 정보
        public EnumProfileAlarmTimeType ProfileAlarmTimeType { get; set; }             // PROFILE_ALARM_TIME_TYPE 에 대한 해당 정보를 지원하는지의 여부와 해당 정보
        public bool AlarmValue { get; set; }                      // 만일 PROFILE_ALARM_SUPPORT_DATE 와 PROFILE_ALARM_TIME_TYPE 를 모두 지원한다면 true

        public List<string> AlarmTypesArray { get; set; }                         // PROFILE_ALARM_SUPPORT_TYPES 의 값 array
        public List<AlarmInfoData> AlarmInfoDatas { get; set; }
        public List<string> AlarmTimeTypesAray { get; set; }

    }

    // Calendar 의 반복 설정 관련 정보 지원여부를 위한 구조체
    [Serializable]
    public class RepeatSupportType
    {
        /// <summary>
        /// Every flag defaults to false; that default object is what CustomSupportType.GetValue
        /// hands back for a missing key.
        /// </summary>
        public bool RecurrenceEvery { get; set; }
        public bool RecurrenceExceptWeekend { get; set; }
        public bool RecurrenceDayOfWeek { get; set; }
        public bool RecurrenceWeek { get; set; }
        public bool RecurrenceMonth { get; set; }
        public bool RecurrenceDay { get; set; }
        public bool RecurrenceDate { get; set; }
        public bool RecurrenceExpiryDate { get; set; }
        public bool RecurrenceNoEndDate { get; set; }
    }

    [Serializable]
    // XML 직렬화를 위해 Dictionary 대신 키 목록과 값 목록을 사용한다.
    public class CustomSupportType
    {
        /// <summary>
        /// _keys[i] belongs to _repeatSupportType[i]. Both lists are public and must keep the same
        /// order and length; Add is the member that appends to both together.
        /// </summary>
        public List<string> _keys = new List<string>();
        public List<RepeatSupportType> _repeatSupportType = new List<RepeatSupportType>();

        public CustomSupportType()
        {
        }

        /// <summary>
        /// Duplicate keys are not rejected. After Add("k", a) and Add("k", b), GetValue("k")
        /// returns a, because the search stops at the first match.
        /// </summary>
        public void Add(string key, RepeatSupportType repeattype)
        {
            _keys.Add(key);
            _repeatSupportType.Add(repeattype);
        }

        public RepeatSupportType GetValue(string key)
        {
            // An unknown key or an empty list returns a new all-false RepeatSupportType.
            int idx=-1;
            // Linear search; string == compares by value, ordinally and case-sensitively.
            for (int i = 0; i < _keys.Count; i++)
            {
                if (key == _keys[i])
                {
                    idx = i;
                    break;
                }
            }
            // Guards the case where _keys has entries but the value list was left empty through
            // direct access to the public fields.
            if(idx < 0 || _repeatSupportType.Count == 0)
            {
                return new RepeatSupportType();
            }
            else
            {
                return _repeatSupportType[idx];
            }
        }
    }
}
