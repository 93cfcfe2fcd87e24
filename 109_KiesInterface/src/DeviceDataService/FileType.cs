namespace Kies.Interface.DeviceDataService
{
    /// <summary>
    /// The numbers in the comments match the implicit ordinal values, so adding a member anywhere
    /// but the end shifts every later value.
    /// </summary>
    public enum FileType
    {
        All,                 /*  0 : 모든 파일  */
        NativeApplication,   /*  1 : Native Application(Native Mark 내장) */
        NativeWidget,        /*  2 : Native Widget */
        JavaApplication,     /*  3 : Java Application */
        AgentApplication,    /*  4 : Java Application & Widget */
        ThemeApplication,    /*  5 : Theme Application */
        Flash,               /*  6 : Flash application */
        WebApp,              /*  7 : html + native widget */
        Content,            /*  8 : Content */            
        // Names that the AStore plug-in (044) uses for the members above.
        NATIVE_APP = NativeApplication,
        NATIVE_WIDGET = NativeWidget,
        JAVA_APP = JavaApplication,
        THEME_APP = ThemeApplication,
        FLASH_APP = Flash,
        CONTENT_APP = Content,
        WEB_TV_APP = WebApp,
    }
}
