namespace CalleVex.Common.Resources {
    public partial class Res {

        public static string VEW_GENERAL_TOTALTIME {
            get {
                return ResourceManager.GetString("VEW_GENERAL_TOTALTIME", resourceCulture);
            }
        }

        public static string VEW_GENERAL_TOTALTIME1 {
            get {
                return ResourceManager.GetString("VEW_GENERAL_TOTALTIME1", resourceCulture);
            }
        }

        public static string VEW_GENERAL_TRANSITION {
            get {
                return ResourceManager.GetString("VEW_GENERAL_TRANSITION", resourceCulture);
            }
        }

        public static string VEW_GENERAL_TRANSITION1 {
            get {
                return ResourceManager.GetString("VEW_GENERAL_TRANSITION1", resourceCulture);
            }
        }

        public static string VEW_Init_Text1 {
            get {
                return ResourceManager.GetString("VEW_Init_Text1", resourceCulture);
            }
        }

        public static string VEW_Init_Text2 {
            get {
                return ResourceManager.GetString("VEW_Init_Text2", resourceCulture);
            }
        }

        public static string VEW_Init_Text3 {
            get {
                return ResourceManager.GetString("VEW_Init_Text3", resourceCulture);
            }
        }

        public static string VEW_INSERT_TIMELINE {
            get {
                return ResourceManager.GetString("VEW_INSERT_TIMELINE", resourceCulture);
            }
        }

        public static string VEW_IVALID_FORMAT {
            get {
                return ResourceManager.GetString("VEW_IVALID_FORMAT", resourceCulture);
            }
        }

        public static string VEW_IVALID_FORMAT1 {
            get {
                return ResourceManager.GetString("VEW_IVALID_FORMAT1", resourceCulture);
            }
        }

        public static string VEW_MainDescription {
            get {
                return ResourceManager.GetString("VEW_MainDescription", resourceCulture);
            }
        }

        public static string VEW_MainDescription1 {
            get {
                return ResourceManager.GetString("VEW_MainDescription1", resourceCulture);
            }
        }

        public static string VEW_MainTitle {
            get {
                return ResourceManager.GetString("VEW_MainTitle", resourceCulture);
            }
        }

        public static string VEW_MainTitle1 {
            get {
                return ResourceManager.GetString("VEW_MainTitle1", resourceCulture);
            }
        }

        public static string VEW_MSG_LIMITFILEBIN {
            get {
                return ResourceManager.GetString("VEW_MSG_LIMITFILEBIN", resourceCulture);
            }
        }

        public static string VEW_MSG_LIMITTIMELINE {
            get {
                return ResourceManager.GetString("VEW_MSG_LIMITTIMELINE", resourceCulture);
            }
        }

        public static string VEW_Mute {
            get {
                return ResourceManager.GetString("VEW_Mute", resourceCulture);
            }
        }

        public static string VEW_Mute1 {
            get {
                return ResourceManager.GetString("VEW_Mute1", resourceCulture);
            }
        }

        public static string VEW_MuteMusic {
            get {
                return ResourceManager.GetString("VEW_MuteMusic", resourceCulture);
            }
        }

        public static string VEW_MuteMusic1 {
            get {
                return ResourceManager.GetString("VEW_MuteMusic1", resourceCulture);
            }
        }

        public static string VEW_NOTSUPPORT_VOICEMEMO {
            get {
                return ResourceManager.GetString("VEW_NOTSUPPORT_VOICEMEMO", resourceCulture);
            }
        }

        public static string VEW_NOTSUPPORT_VOICEMEMO1 {
            get {
                return ResourceManager.GetString("VEW_NOTSUPPORT_VOICEMEMO1", resourceCulture);
            }
        }

        public static string VEW_NOW_EXPORTING {
            get {
                return ResourceManager.GetString("VEW_NOW_EXPORTING", resourceCulture);
            }
        }

        public static string VEW_NOW_WAITING {
            get {
                return ResourceManager.GetString("VEW_NOW_WAITING", resourceCulture);
            }
        }

        public static string VEW_Open_Clip_from_Device {
            get {
                return ResourceManager.GetString("VEW_Open_Clip_from_Device", resourceCulture);
            }
        }

        public static string VEW_Open_Clip_from_Device1 {
            get {
                return ResourceManager.GetString("VEW_Open_Clip_from_Device1", resourceCulture);
            }
        }

        public static string VEW_Open_Clip_from_MyComputer {
            get {
                return ResourceManager.GetString("VEW_Open_Clip_from_MyComputer", resourceCulture);
            }
        }

        public static string VEW_Open_Clip_from_MyComputer1 {
            get {
                return ResourceManager.GetString("VEW_Open_Clip_from_MyComputer1", resourceCulture);
            }
        }

        public static string VEW_OpenFile_MyComputer {
            get {
                return ResourceManager.GetString("VEW_OpenFile_MyComputer", resourceCulture);
            }
        }

        public static string VEW_OpenFile_MyComputer1 {
            get {
                return ResourceManager.GetString("VEW_OpenFile_MyComputer1", resourceCulture);
            }
        }

        public static string VEW_OutputSetting {
            get {
                return ResourceManager.GetString("VEW_OutputSetting", resourceCulture);
            }
        }

        public static string VEW_OutputSetting1 {
            get {
                return ResourceManager.GetString("VEW_OutputSetting1", resourceCulture);
            }
        }

        public static string VEW_OVERLAY_DEL {
            get {
                return ResourceManager.GetString("VEW_OVERLAY_DEL", resourceCulture);
            }
        }

        public static string VEW_OVERLAY_DEL1 {
            get {
                return ResourceManager.GetString("VEW_OVERLAY_DEL1", resourceCulture);
            }
        }

        public static string VEW_OVERLAY_SAVE {
            get {
                return ResourceManager.GetString("VEW_OVERLAY_SAVE", resourceCulture);
            }
        }

        public static string VEW_OVERLAY_SAVE1 {
            get {
                return ResourceManager.GetString("VEW_OVERLAY_SAVE1", resourceCulture);
            }
        }

        public static string VEW_PAUSE {
            get {
                return ResourceManager.GetString("VEW_PAUSE", resourceCulture);
            }
        }

        public static string VEW_PAUSE1 {
            get {
                return ResourceManager.GetString("VEW_PAUSE1", resourceCulture);
            }
        }

        public static string VEW_PLAY {
            get {
                return ResourceManager.GetString("VEW_PLAY", resourceCulture);
            }
        }

        public static string VEW_PLAY_AFTER_COMPLET {
            get {
                return ResourceManager.GetString("VEW_PLAY_AFTER_COMPLET", resourceCulture);
            }
        }

        public static string VEW_PLAY1 {
            get {
                return ResourceManager.GetString("VEW_PLAY1", resourceCulture);
            }
        }

        public static string VEW_PLEASE_ADD_CLIP {
            get {
                return ResourceManager.GetString("VEW_PLEASE_ADD_CLIP", resourceCulture);
            }
        }

        public static string VEW_PLEASE_ADD_CLIP1 {
            get {
                return ResourceManager.GetString("VEW_PLEASE_ADD_CLIP1", resourceCulture);
            }
        }

        public static string VEW_PLEASE_WAIT {
            get {
                return ResourceManager.GetString("VEW_PLEASE_WAIT", resourceCulture);
            }
        }

        public static string VEW_PLEASE_WAIT1 {
            get {
                return ResourceManager.GetString("VEW_PLEASE_WAIT1", resourceCulture);
            }
        }

        public static string VEW_Preview {
            get {
                return ResourceManager.GetString("VEW_Preview", resourceCulture);
            }
        }

        public static string VEW_Preview1 {
            get {
                return ResourceManager.GetString("VEW_Preview1", resourceCulture);
            }
        }

        public static string VEW_QUALITY_HIGH {
            get {
                return ResourceManager.GetString("VEW_QUALITY_HIGH", resourceCulture);
            }
        }

        public static string VEW_QUALITY_HIGH1 {
            get {
                return ResourceManager.GetString("VEW_QUALITY_HIGH1", resourceCulture);
            }
        }

        public static string VEW_QUALITY_LOW {
            get {
                return ResourceManager.GetString("VEW_QUALITY_LOW", resourceCulture);
            }
        }

        public static string VEW_QUALITY_LOW1 {
            get {
                return ResourceManager.GetString("VEW_QUALITY_LOW1", resourceCulture);
            }
        }

        public static string VEW_QUALITY_MIDDLE {
            get {
                return ResourceManager.GetString("VEW_QUALITY_MIDDLE", resourceCulture);
            }
        }

        public static string VEW_QUALITY_MIDDLE1 {
            get {
                return ResourceManager.GetString("VEW_QUALITY_MIDDLE1", resourceCulture);
            }
        }

        public static string VEW_REMOVE {
            get {
                return ResourceManager.GetString("VEW_REMOVE", resourceCulture);
            }
        }

        public static string VEW_REMOVE_CLIP {
            get {
                return ResourceManager.GetString("VEW_REMOVE_CLIP", resourceCulture);
            }
        }

        public static string VEW_REMOVE_CLIP1 {
            get {
                return ResourceManager.GetString("VEW_REMOVE_CLIP1", resourceCulture);
            }
        }

        public static string VEW_REMOVE1 {
            get {
                return ResourceManager.GetString("VEW_REMOVE1", resourceCulture);
            }
        }

        public static string VEW_RemoveMusic {
            get {
                return ResourceManager.GetString("VEW_RemoveMusic", resourceCulture);
            }
        }

        public static string VEW_RemoveMusic1 {
            get {
                return ResourceManager.GetString("VEW_RemoveMusic1", resourceCulture);
            }
        }

        public static string VEW_REMOVETRANSITION {
            get {
                return ResourceManager.GetString("VEW_REMOVETRANSITION", resourceCulture);
            }
        }

        public static string VEW_REMOVETRANSITION1 {
            get {
                return ResourceManager.GetString("VEW_REMOVETRANSITION1", resourceCulture);
            }
        }

        public static string VEW_SAVE_PART {
            get {
                return ResourceManager.GetString("VEW_SAVE_PART", resourceCulture);
            }
        }

        public static string VEW_SAVE_PART1 {
            get {
                return ResourceManager.GetString("VEW_SAVE_PART1", resourceCulture);
            }
        }

        public static string VEW_SAVE_PART11 {
            get {
                return ResourceManager.GetString("VEW_SAVE_PART11", resourceCulture);
            }
        }

        public static string VEW_SAVE_PART2 {
            get {
                return ResourceManager.GetString("VEW_SAVE_PART2", resourceCulture);
            }
        }

        public static string VEW_SELECT_DELET_CLIP {
            get {
                return ResourceManager.GetString("VEW_SELECT_DELET_CLIP", resourceCulture);
            }
        }

        public static string VEW_SELECT_DELET_CLIP1 {
            get {
                return ResourceManager.GetString("VEW_SELECT_DELET_CLIP1", resourceCulture);
            }
        }

        public static string VEW_SELECT_VIDEO_CLIP {
            get {
                return ResourceManager.GetString("VEW_SELECT_VIDEO_CLIP", resourceCulture);
            }
        }

        public static string VEW_SELECT_VIDEO_CLIP1 {
            get {
                return ResourceManager.GetString("VEW_SELECT_VIDEO_CLIP1", resourceCulture);
            }
        }

        public static string VEW_SET_BGM {
            get {
                return ResourceManager.GetString("VEW_SET_BGM", resourceCulture);
            }
        }

        public static string VEW_SETTING {
            get {
                return ResourceManager.GetString("VEW_SETTING", resourceCulture);
            }
        }

        public static string VEW_SETTING1 {
            get {
                return ResourceManager.GetString("VEW_SETTING1", resourceCulture);
            }
        }

        public static string VEW_SETUP_MYFREECODEC {
            get {
                return ResourceManager.GetString("VEW_SETUP_MYFREECODEC", resourceCulture);
            }
        }

        public static string VEW_SETUP_MYFREECODEC1 {
            get {
                return ResourceManager.GetString("VEW_SETUP_MYFREECODEC1", resourceCulture);
            }
        }

        public static string VEW_ShowActualSources {
            get {
                return ResourceManager.GetString("VEW_ShowActualSources", resourceCulture);
            }
        }

        public static string VEW_ShowActualSources1 {
            get {
                return ResourceManager.GetString("VEW_ShowActualSources1", resourceCulture);
            }
        }

        public static string VEW_TOOLTIP_BGM {
            get {
                return ResourceManager.GetString("VEW_TOOLTIP_BGM", resourceCulture);
            }
        }

        public static string VEW_TOOLTIP_BGM_TITLE {
            get {
                return ResourceManager.GetString("VEW_TOOLTIP_BGM_TITLE", resourceCulture);
            }
        }

        public static string VEW_TOOLTIP_CUT {
            get {
                return ResourceManager.GetString("VEW_TOOLTIP_CUT", resourceCulture);
            }
        }

        public static string VEW_TOOLTIP_CUT_TITLE {
            get {
                return ResourceManager.GetString("VEW_TOOLTIP_CUT_TITLE", resourceCulture);
            }
        }

        public static string VEW_TOOLTIP_EXPORT {
            get {
                return ResourceManager.GetString("VEW_TOOLTIP_EXPORT", resourceCulture);
            }
        }

        public static string VEW_TOOLTIP_EXPORT_TITLE {
            get {
                return ResourceManager.GetString("VEW_TOOLTIP_EXPORT_TITLE", resourceCulture);
            }
        }

        public static string VEW_TOOLTIP_FILEBINCHANGE {
            get {
                return ResourceManager.GetString("VEW_TOOLTIP_FILEBINCHANGE", resourceCulture);
            }
        }

        public static string VEW_TOOLTIP_FILEBINCHANGE_TITLE {
            get {
                return ResourceManager.GetString("VEW_TOOLTIP_FILEBINCHANGE_TITLE", resourceCulture);
            }
        }

        public static string VEW_TOOLTIP_FILEBINDEL {
            get {
                return ResourceManager.GetString("VEW_TOOLTIP_FILEBINDEL", resourceCulture);
            }
        }

        public static string VEW_TOOLTIP_FILEBINDEL_TITLE {
            get {
                return ResourceManager.GetString("VEW_TOOLTIP_FILEBINDEL_TITLE", resourceCulture);
            }
        }

        public static string VEW_TOOLTIP_FILEOPEN {
            get {
                return ResourceManager.GetString("VEW_TOOLTIP_FILEOPEN", resourceCulture);
            }
        }

        public static string VEW_TOOLTIP_FILEOPEN_TITLE {
            get {
                return ResourceManager.GetString("VEW_TOOLTIP_FILEOPEN_TITLE", resourceCulture);
            }
        }

        public static string VEW_TOOLTIP_INSERT {
            get {
                return ResourceManager.GetString("VEW_TOOLTIP_INSERT", resourceCulture);
            }
        }

        public static string VEW_TOOLTIP_INSERT_TITLE {
            get {
                return ResourceManager.GetString("VEW_TOOLTIP_INSERT_TITLE", resourceCulture);
            }
        }

        public static string VEW_TOOLTIP_MUTE {
            get {
                return ResourceManager.GetString("VEW_TOOLTIP_MUTE", resourceCulture);
            }
        }

        public static string VEW_TOOLTIP_MUTE_TITLE {
            get {
                return ResourceManager.GetString("VEW_TOOLTIP_MUTE_TITLE", resourceCulture);
            }
        }

        public static string VEW_TOOLTIP_PLAY {
            get {
                return ResourceManager.GetString("VEW_TOOLTIP_PLAY", resourceCulture);
            }
        }

        public static string VEW_TOOLTIP_PLAY_TITLE {
            get {
                return ResourceManager.GetString("VEW_TOOLTIP_PLAY_TITLE", resourceCulture);
            }
        }

        public static string VEW_TOOLTIP_PREVIEW {
            get {
                return ResourceManager.GetString("VEW_TOOLTIP_PREVIEW", resourceCulture);
            }
        }

        public static string VEW_TOOLTIP_PREVIEW_TITLE {
            get {
                return ResourceManager.GetString("VEW_TOOLTIP_PREVIEW_TITLE", resourceCulture);
            }
        }

        public static string VEW_TOOLTIP_SEARCH {
            get {
                return ResourceManager.GetString("VEW_TOOLTIP_SEARCH", resourceCulture);
            }
        }

        public static string VEW_TOOLTIP_SEARCH_TITLE {
            get {
                return ResourceManager.GetString("VEW_TOOLTIP_SEARCH_TITLE", resourceCulture);
            }
        }

        public static string VEW_TOOLTIP_SETTIME {
            get {
                return ResourceManager.GetString("VEW_TOOLTIP_SETTIME", resourceCulture);
            }
        }

        public static string VEW_TOOLTIP_SETTIME_TITLE {
            get {
                return ResourceManager.GetString("VEW_TOOLTIP_SETTIME_TITLE", resourceCulture);
            }
        }

        public static string VEW_TOOLTIP_SETTING {
            get {
                return ResourceManager.GetString("VEW_TOOLTIP_SETTING", resourceCulture);
            }
        }

        public static string VEW_TOOLTIP_SETTING_TITLE {
            get {
                return ResourceManager.GetString("VEW_TOOLTIP_SETTING_TITLE", resourceCulture);
            }
        }

        public static string VEW_TOOLTIP_STOP {
            get {
                return ResourceManager.GetString("VEW_TOOLTIP_STOP", resourceCulture);
            }
        }

        public static string VEW_TOOLTIP_STOP_TITLE {
            get {
                return ResourceManager.GetString("VEW_TOOLTIP_STOP_TITLE", resourceCulture);
            }
        }

        public static string VEW_TOOLTIP_TRANS {
            get {
                return ResourceManager.GetString("VEW_TOOLTIP_TRANS", resourceCulture);
            }
        }

        public static string VEW_TOOLTIP_TRANS_TITLE {
            get {
                return ResourceManager.GetString("VEW_TOOLTIP_TRANS_TITLE", resourceCulture);
            }
        }

        public static string VEW_TOOLTIP_TRANSPREVIEW {
            get {
                return ResourceManager.GetString("VEW_TOOLTIP_TRANSPREVIEW", resourceCulture);
            }
        }

        public static string VEW_TOOLTIP_TRANSPREVIEW_TITLE {
            get {
                return ResourceManager.GetString("VEW_TOOLTIP_TRANSPREVIEW_TITLE", resourceCulture);
            }
        }

        public static string VEW_TOOLTIP_VOLUME {
            get {
                return ResourceManager.GetString("VEW_TOOLTIP_VOLUME", resourceCulture);
            }
        }

        public static string VEW_TOOLTIP_VOLUME_TITLE {
            get {
                return ResourceManager.GetString("VEW_TOOLTIP_VOLUME_TITLE", resourceCulture);
            }
        }

        public static string VEW_TR_3DEFFECT {
            get {
                return ResourceManager.GetString("VEW_TR_3DEFFECT", resourceCulture);
            }
        }

        public static string VEW_TR_3DEFFECT1 {
            get {
                return ResourceManager.GetString("VEW_TR_3DEFFECT1", resourceCulture);
            }
        }

        public static string VEW_TR_ALIGNMENT {
            get {
                return ResourceManager.GetString("VEW_TR_ALIGNMENT", resourceCulture);
            }
        }

        public static string VEW_TR_ALIGNMENT1 {
            get {
                return ResourceManager.GetString("VEW_TR_ALIGNMENT1", resourceCulture);
            }
        }

        public static string VEW_TR_BLINDHORIZONTAL {
            get {
                return ResourceManager.GetString("VEW_TR_BLINDHORIZONTAL", resourceCulture);
            }
        }

        public static string VEW_TR_BLINDHORIZONTAL1 {
            get {
                return ResourceManager.GetString("VEW_TR_BLINDHORIZONTAL1", resourceCulture);
            }
        }

        public static string VEW_TR_BLINDVERTICAL {
            get {
                return ResourceManager.GetString("VEW_TR_BLINDVERTICAL", resourceCulture);
            }
        }

        public static string VEW_TR_BLINDVERTICAL1 {
            get {
                return ResourceManager.GetString("VEW_TR_BLINDVERTICAL1", resourceCulture);
            }
        }

        public static string VEW_TR_CENTER_AT_CUT {
            get {
                return ResourceManager.GetString("VEW_TR_CENTER_AT_CUT", resourceCulture);
            }
        }

        public static string VEW_TR_CENTER_AT_CUT1 {
            get {
                return ResourceManager.GetString("VEW_TR_CENTER_AT_CUT1", resourceCulture);
            }
        }

        public static string VEW_TR_CLOCKWIPE {
            get {
                return ResourceManager.GetString("VEW_TR_CLOCKWIPE", resourceCulture);
            }
        }

        public static string VEW_TR_CLOCKWIPE1 {
            get {
                return ResourceManager.GetString("VEW_TR_CLOCKWIPE1", resourceCulture);
            }
        }

        public static string VEW_TR_COLORFADE {
            get {
                return ResourceManager.GetString("VEW_TR_COLORFADE", resourceCulture);
            }
        }

        public static string VEW_TR_COLORFADE1 {
            get {
                return ResourceManager.GetString("VEW_TR_COLORFADE1", resourceCulture);
            }
        }

        public static string VEW_TR_CROSSZOOM {
            get {
                return ResourceManager.GetString("VEW_TR_CROSSZOOM", resourceCulture);
            }
        }

        public static string VEW_TR_CROSSZOOM1 {
            get {
                return ResourceManager.GetString("VEW_TR_CROSSZOOM1", resourceCulture);
            }
        }

        public static string VEW_TR_DIAGONAL {
            get {
                return ResourceManager.GetString("VEW_TR_DIAGONAL", resourceCulture);
            }
        }

        public static string VEW_TR_DIAGONAL1 {
            get {
                return ResourceManager.GetString("VEW_TR_DIAGONAL1", resourceCulture);
            }
        }

        public static string VEW_TR_DIFFUSION {
            get {
                return ResourceManager.GetString("VEW_TR_DIFFUSION", resourceCulture);
            }
        }

        public static string VEW_TR_DIFFUSION1 {
            get {
                return ResourceManager.GetString("VEW_TR_DIFFUSION1", resourceCulture);
            }
        }

        public static string VEW_TR_DOORCLOSE {
            get {
                return ResourceManager.GetString("VEW_TR_DOORCLOSE", resourceCulture);
            }
        }

        public static string VEW_TR_DOORCLOSE1 {
            get {
                return ResourceManager.GetString("VEW_TR_DOORCLOSE1", resourceCulture);
            }
        }

        public static string VEW_TR_DOOROPEN {
            get {
                return ResourceManager.GetString("VEW_TR_DOOROPEN", resourceCulture);
            }
        }

        public static string VEW_TR_DOOROPEN1 {
            get {
                return ResourceManager.GetString("VEW_TR_DOOROPEN1", resourceCulture);
            }
        }

        public static string VEW_TR_DOOROPEN11 {
            get {
                return ResourceManager.GetString("VEW_TR_DOOROPEN11", resourceCulture);
            }
        }

        public static string VEW_TR_DOOROPEN2 {
            get {
                return ResourceManager.GetString("VEW_TR_DOOROPEN2", resourceCulture);
            }
        }

        public static string VEW_TR_DOUBLESWEEP {
            get {
                return ResourceManager.GetString("VEW_TR_DOUBLESWEEP", resourceCulture);
            }
        }

        public static string VEW_TR_DOUBLESWEEP1 {
            get {
                return ResourceManager.GetString("VEW_TR_DOUBLESWEEP1", resourceCulture);
            }
        }

        public static string VEW_TR_END_AT_CUT {
            get {
                return ResourceManager.GetString("VEW_TR_END_AT_CUT", resourceCulture);
            }
        }

        public static string VEW_TR_END_AT_CUT1 {
            get {
                return ResourceManager.GetString("VEW_TR_END_AT_CUT1", resourceCulture);
            }
        }

        public static string VEW_TR_EXSHOWCOVER {
            get {
                return ResourceManager.GetString("VEW_TR_EXSHOWCOVER", resourceCulture);
            }
        }

        public static string VEW_TR_EXSHOWCOVER1 {
            get {
                return ResourceManager.GetString("VEW_TR_EXSHOWCOVER1", resourceCulture);
            }
        }

        public static string VEW_TR_FOURSLDES {
            get {
                return ResourceManager.GetString("VEW_TR_FOURSLDES", resourceCulture);
            }
        }

        public static string VEW_TR_FOURSLDES1 {
            get {
                return ResourceManager.GetString("VEW_TR_FOURSLDES1", resourceCulture);
            }
        }

        public static string VEW_TR_MULTICIRCLE {
            get {
                return ResourceManager.GetString("VEW_TR_MULTICIRCLE", resourceCulture);
            }
        }

        public static string VEW_TR_MULTICIRCLE1 {
            get {
                return ResourceManager.GetString("VEW_TR_MULTICIRCLE1", resourceCulture);
            }
        }

        public static string VEW_TR_PROPELLER {
            get {
                return ResourceManager.GetString("VEW_TR_PROPELLER", resourceCulture);
            }
        }

        public static string VEW_TR_PROPELLER1 {
            get {
                return ResourceManager.GetString("VEW_TR_PROPELLER1", resourceCulture);
            }
        }

        public static string VEW_TR_REVEAL {
            get {
                return ResourceManager.GetString("VEW_TR_REVEAL", resourceCulture);
            }
        }

        public static string VEW_TR_REVEAL1 {
            get {
                return ResourceManager.GetString("VEW_TR_REVEAL1", resourceCulture);
            }
        }

        public static string VEW_TR_ROLLING {
            get {
                return ResourceManager.GetString("VEW_TR_ROLLING", resourceCulture);
            }
        }

        public static string VEW_TR_ROLLING1 {
            get {
                return ResourceManager.GetString("VEW_TR_ROLLING1", resourceCulture);
            }
        }

        public static string VEW_TR_ROTATE {
            get {
                return ResourceManager.GetString("VEW_TR_ROTATE", resourceCulture);
            }
        }

        public static string VEW_TR_ROTATE1 {
            get {
                return ResourceManager.GetString("VEW_TR_ROTATE1", resourceCulture);
            }
        }

        public static string VEW_TR_ROTATE11 {
            get {
                return ResourceManager.GetString("VEW_TR_ROTATE11", resourceCulture);
            }
        }

        public static string VEW_TR_ROTATE2 {
            get {
                return ResourceManager.GetString("VEW_TR_ROTATE2", resourceCulture);
            }
        }

        public static string VEW_TR_SPIN {
            get {
                return ResourceManager.GetString("VEW_TR_SPIN", resourceCulture);
            }
        }

        public static string VEW_TR_SPIN1 {
            get {
                return ResourceManager.GetString("VEW_TR_SPIN1", resourceCulture);
            }
        }

        public static string VEW_TR_SPININZOOMOUT {
            get {
                return ResourceManager.GetString("VEW_TR_SPININZOOMOUT", resourceCulture);
            }
        }

        public static string VEW_TR_SPININZOOMOUT1 {
            get {
                return ResourceManager.GetString("VEW_TR_SPININZOOMOUT1", resourceCulture);
            }
        }

        public static string VEW_TR_START_AT_CUT {
            get {
                return ResourceManager.GetString("VEW_TR_START_AT_CUT", resourceCulture);
            }
        }

        public static string VEW_TR_START_AT_CUT1 {
            get {
                return ResourceManager.GetString("VEW_TR_START_AT_CUT1", resourceCulture);
            }
        }

        public static string VEW_TR_SWISH {
            get {
                return ResourceManager.GetString("VEW_TR_SWISH", resourceCulture);
            }
        }

        public static string VEW_TR_SWISH1 {
            get {
                return ResourceManager.GetString("VEW_TR_SWISH1", resourceCulture);
            }
        }

        public static string VEW_TR_TUMBLE {
            get {
                return ResourceManager.GetString("VEW_TR_TUMBLE", resourceCulture);
            }
        }

        public static string VEW_TR_TUMBLE1 {
            get {
                return ResourceManager.GetString("VEW_TR_TUMBLE1", resourceCulture);
            }
        }

        public static string VEW_TR_TUNNEL {
            get {
                return ResourceManager.GetString("VEW_TR_TUNNEL", resourceCulture);
            }
        }

        public static string VEW_TR_TUNNEL1 {
            get {
                return ResourceManager.GetString("VEW_TR_TUNNEL1", resourceCulture);
            }
        }

        public static string VEW_TR_TURNER {
            get {
                return ResourceManager.GetString("VEW_TR_TURNER", resourceCulture);
            }
        }

        public static string VEW_TR_TURNER1 {
            get {
                return ResourceManager.GetString("VEW_TR_TURNER1", resourceCulture);
            }
        }

        public static string VEW_TR_TWIN {
            get {
                return ResourceManager.GetString("VEW_TR_TWIN", resourceCulture);
            }
        }

        public static string VEW_TR_TWIN1 {
            get {
                return ResourceManager.GetString("VEW_TR_TWIN1", resourceCulture);
            }
        }

        public static string VEW_TR_TWOSTEP {
            get {
                return ResourceManager.GetString("VEW_TR_TWOSTEP", resourceCulture);
            }
        }

        public static string VEW_TR_TWOSTEP1 {
            get {
                return ResourceManager.GetString("VEW_TR_TWOSTEP1", resourceCulture);
            }
        }

        public static string VEW_TR_WHIRLER {
            get {
                return ResourceManager.GetString("VEW_TR_WHIRLER", resourceCulture);
            }
        }

        public static string VEW_TR_WHIRLER1 {
            get {
                return ResourceManager.GetString("VEW_TR_WHIRLER1", resourceCulture);
            }
        }

        public static string VEW_TR_WIPEEFFECT {
            get {
                return ResourceManager.GetString("VEW_TR_WIPEEFFECT", resourceCulture);
            }
        }

        public static string VEW_TR_WIPEEFFECT1 {
            get {
                return ResourceManager.GetString("VEW_TR_WIPEEFFECT1", resourceCulture);
            }
        }

        public static string VEW_TR_ZOOMBOXES {
            get {
                return ResourceManager.GetString("VEW_TR_ZOOMBOXES", resourceCulture);
            }
        }

        public static string VEW_TR_ZOOMBOXES1 {
            get {
                return ResourceManager.GetString("VEW_TR_ZOOMBOXES1", resourceCulture);
            }
        }

        public static string VEW_TR_ZOOMMOTION {
            get {
                return ResourceManager.GetString("VEW_TR_ZOOMMOTION", resourceCulture);
            }
        }

        public static string VEW_TR_ZOOMMOTION1 {
            get {
                return ResourceManager.GetString("VEW_TR_ZOOMMOTION1", resourceCulture);
            }
        }

        public static string VEW_TR_ZOOMTRAILS {
            get {
                return ResourceManager.GetString("VEW_TR_ZOOMTRAILS", resourceCulture);
            }
        }

        public static string VEW_TR_ZOOMTRAILS1 {
            get {
                return ResourceManager.GetString("VEW_TR_ZOOMTRAILS1", resourceCulture);
            }
        }

        public static string VEW_TRANSCODING {
            get {
                return ResourceManager.GetString("VEW_TRANSCODING", resourceCulture);
            }
        }

        public static string VEW_TRANSCODING1 {
            get {
                return ResourceManager.GetString("VEW_TRANSCODING1", resourceCulture);
            }
        }

        public static string VEW_TRANSITION {
            get {
                return ResourceManager.GetString("VEW_TRANSITION", resourceCulture);
            }
        }

        public static string VEW_TRANSITION1 {
            get {
                return ResourceManager.GetString("VEW_TRANSITION1", resourceCulture);
            }
        }

        public static string VEW_VOLUME {
            get {
                return ResourceManager.GetString("VEW_VOLUME", resourceCulture);
            }
        }

        public static string VEW_VOLUME1 {
            get {
                return ResourceManager.GetString("VEW_VOLUME1", resourceCulture);
            }
        }

        public static string VOM_AnotherFileOpen_SaveQuestion {
            get {
                return ResourceManager.GetString("VOM_AnotherFileOpen_SaveQuestion", resourceCulture);
            }
        }
    }
}
