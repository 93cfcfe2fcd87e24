namespace CalleVex.Widget.Calendar
{
	/// <summary>
	/// CalendarWidget._mode is set to DtoDTransfer while a phone-to-phone copy runs.
	/// </summary>
	public enum ModeType
	{
        None = 0,

        /// <summary>
        /// RND standard mode
        /// </summary>
        Widget,

        /// <summary>
        /// Easy Start mode.
        /// </summary>
        EasyStart,

        /// <summary>
        /// EzOutLook mode.
        /// </summary>
        EzOutLook,

        DtoDTransfer
	}
}
