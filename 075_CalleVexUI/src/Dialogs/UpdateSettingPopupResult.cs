namespace CalleVex.UI.Dialogs
{
    /// <summary>
    /// Hex bit values: 0x010 is 16, and OK | Delay3Day is 0x21, which is 33; no member uses 0x04.
    /// </summary>
    public enum UpdateSettingPopupResult {OK=0x01,Cancel=0x02,DelayNone=0x08,Delay1Day=0x010,Delay3Day=0x020,Delay7Day=0x040,Delay15Day=0x080,DelayMonth=0x100,
        // Names the main stage's update settings use for the same choices.
        SetUpdateContinue=DelayNone,SetUpdateDay=Delay1Day,SetUpdate3Day=Delay3Day,SetUpdateWeek=Delay7Day,SetUpdate15Day=Delay15Day,SetUpdateMonth=DelayMonth,
        // Names the main stage (092) reads the same choices under.
        Update=OK,UpdateCancel=Cancel,UpdateDelayOneDay=Delay1Day,UpdateDelayThreeDay=Delay3Day,UpdateDelayOneWeek=Delay7Day,UpdateDelayTwoWeek=Delay15Day,UpdateDelayOneMonth=DelayMonth };
}
