/*
 * Groups a process name, a NeedlessProcessEnum category and an optional Process object into one
 * record that callers fill in and read.
 */
using System.Diagnostics;

namespace Kies.MainFrame
{
    public class NeedlessProcessInfo
    {
        public NeedlessProcessInfo(string processName, NeedlessProcessEnum needlessProcEnum)
        {
            this.ProcessName = processName;
            this.NeedlessProcEnum = needlessProcEnum;
            // WorkingProcess always starts as null and stays null until a caller assigns a Process
            // to it.
            this.WorkingProcess = null;
        }

        #region Prop ProcessName
        public string ProcessName
        {
            get;
            set;
        }
        #endregion

        #region Prop NeedlessProcEnum
        public NeedlessProcessEnum NeedlessProcEnum
        {
            get;
            set;
        }
        #endregion

        #region Prop WorkingProcess
        /// <summary>
        /// 수행 하려는 프로세스
        /// </summary>
        public Process WorkingProcess
        {
            get;
            set;
        }
        #endregion
    }
}
