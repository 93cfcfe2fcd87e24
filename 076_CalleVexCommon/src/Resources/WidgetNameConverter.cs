/*
 * Turns a widget or stage namespace into a display title taken from the Res resource strings. When
 * the namespace is not listed, it falls back to the last dot-separated segment.
 */
using System;

namespace CalleVex.Common.Resources
{
    public class WidgetNameConverter
    {
        public static string WidgetNameFromNamespace(string widgetNamespace)
        {
            // Matching uses string equality, so it is exact and case-sensitive.
            // "calleVex.widget.memo" matches no branch and falls through to the last-segment
            // fallback, which returns "memo". Note that "CalleVex.Widget.Calendar" maps to the SCH
            // title, not to a title with a calendar prefix.
            if (widgetNamespace == "CalleVex.Widget.ContentsManager")
            { return Res.CTM_MainTitle; }
            else if (widgetNamespace == "CalleVex.Widget.Onlineshop")
            { return Res.GARTENIX_MainTitle; }
            else if (widgetNamespace == "CalleVex.Widget.ImageViewer")
            { return Res.IVW_MainTitle; }
            else if (widgetNamespace == "CalleVex.Widget.PhoneBook")
            { return Res.PHB_MainTitle; }
            else if (widgetNamespace == "CalleVex.Widget.VideoPlayer")
            { return Res.VPW_MainTitle; }
            else if (widgetNamespace == "CalleVex.Widget.ImageEditor")
            { return Res.IEW_MainTitle; }
            else if (widgetNamespace == "CalleVex.Widget.VideoEditor")
            { return Res.VEW_MainTitle; }
            else if (widgetNamespace == "CalleVex.Widget.MessageViewer")
            { return Res.MMW_MainTitle; }
            else if (widgetNamespace == "CalleVex.Widget.MessageSender")
            { return Res.MSW_MainTitle; }
            else if (widgetNamespace == "CalleVex.Widget.MusicPlayer")
            { return Res.MPW_MainTitle; }
            else if (widgetNamespace == "CalleVex.Widget.CDBurn")
            { return Res.CDB_MainTitle; }
            else if (widgetNamespace == "CalleVex.Widget.CDRip")
            { return Res.CDR_MainTitle; }
            else if (widgetNamespace == "CalleVex.Widget.Timetable")
            { return Res.TAB_MainTitle; }
            else if (widgetNamespace == "CalleVex.Widget.Memo")
            { return Res.MEM_MainTitle; }
            else if (widgetNamespace == "CalleVex.Widget.VoiceMemo")
            { return Res.VOM_MainTitle; }
            else if (widgetNamespace == "CalleVex.Widget.Calendar")
            { return Res.SCH_MainTitle; }
            else if (widgetNamespace == "CalleVex.MainStage.DeviceBrowser")
            { return Res.DBR_Title; }
            else if (widgetNamespace == "CalleVex.MainStage.MyComputer")
            { return Res.MYCOM_MainTitle; }
            else if (widgetNamespace == "CalleVex.Network")
            { return Res.WEB_MainTitle; }
            else if (widgetNamespace == "CalleVex.Widget.PodCast")
            { return Res.DCW_MainTitle; }
            else if (widgetNamespace == "CalleVex.Widget.VideoConverter")
            { return Res.VCW_MainTitle; }
            else if (widgetNamespace == "CalleVex.Widget.BackupRestore")
            { return Res.BNR_MainTitle; }
            else
            {
                // LastIndexOf returns -1 when there is no dot, so index becomes 0 and the whole
                // string is returned. For example, "Foo" gives "Foo", while "CalleVex.Widget.Foo"
                // gives index 16 and the result "Foo". A null input fails every comparison and
                // then throws here.
                int index = widgetNamespace.LastIndexOf(".") + 1;
                return widgetNamespace.Substring(index);
            }
        }
    }
}
