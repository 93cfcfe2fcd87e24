namespace CalleVex.UI.Controls
{
    public static class Constants
    {
        /// <summary>
        /// The choice made in the exception popup, read by the main stage's dispatcher exception
        /// handler: 1 ignores the exception (after a report is sent), 2 closes the failing widget
        /// and goes on, 3 ends the program.
        /// </summary>
        public enum ExceptionHandle
        {
            ReportException = 1,
            Continue = 2,
            ExitApp = 3
        }
    }
}
