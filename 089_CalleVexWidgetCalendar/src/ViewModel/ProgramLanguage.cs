using System.Globalization;

namespace CalleVex.Widget.Calendar.ViewModel
{
    /// <summary>
    /// 프로그램의 언어를 구분합니다.
    /// </summary>
    public enum ProgramLanguage
    {
        /// <summary>
        /// Which program language is in use, as named.
        /// </summary>
        Korea,
        China,
        Other
    }
}
