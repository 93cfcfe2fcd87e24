/*
 * Holds the widget's fixed icon pack URIs, content type labels and format strings in one lazily
 * created shared instance. Instance builds it on first access. Release drops it, so the next
 * access builds a fresh object and reads the Res-backed strings again.
 */
using CalleVex.Common.Resources;

namespace CalleVex.Widget.Timetable.Helper
{
    /// <summary>
    /// 호스트의 속성을 구성된 값으로 반환
    /// </summary>
    internal class ConstFactory
    {
        /// <summary>
        /// Null until the first Instance call, and null again after Release.
        /// </summary>
        private static ConstFactory _instance;

        internal readonly string F_ICONURI = "pack://application:,,,/CalleVex.Widget.Timetable;component/Images/widget_icon_TimeTable.png";
        internal readonly string F_TOPICONURI = "pack://application:,,,/CalleVex.Widget.Timetable;component/Images/widget_topIcon_TimeTable.png";
        internal readonly string F_DIMMEDICONURI = "pack://application:,,,/CalleVex.Widget.Timetable;component/Images/widget_topIcon_TimeTable_dim.png";
        internal readonly string F_SMALLICONURI = "pack://application:,,,/CalleVex.Widget.Timetable;component/Images/widget_topIcon_TimeTable_small.png";

        internal readonly string S_DEVICE = "Device";
        internal readonly string S_PC = "PC";
        /// <summary>
        /// Takes the lunch start hour and minute, then the end hour and minute. For example,
        /// arguments 12, 00, 13, 00 give the lunch label followed by (12:00~13:00).
        /// </summary>
        internal readonly string LEDGER_LUNCH_TIMESTRING = Res.TAB_Lunch_Time + " ({0}:{1}~{2}:{3})";
        internal readonly string LEDGER_TIMESTRING = "{0}:{1}";
        internal readonly string INSERT_SUBJECT = Res.TAB_SubjetInputTitle;
        internal readonly string INSERT_TimeSetting = Res.TAB_TimeSettingTitle;
        


        private ConstFactory() { }

        /// <summary>
        /// 싱글톤 패턴 구현
        /// </summary>
        internal static ConstFactory Instance
        {
            get
            {
                // The Res-backed field initializers run only here, when the instance is
                // constructed.
                if (_instance == null)
                    _instance = new ConstFactory();

                return _instance;
            }
        }

        /// <summary>
        /// 싱글톤 제거
        /// </summary> 
        internal static void Release()
        {
            // After this, the next Instance access constructs a new object with freshly read Res
            // values.
            _instance = null;
        }


    }
}
