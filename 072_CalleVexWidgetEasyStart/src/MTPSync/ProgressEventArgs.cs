/*
 * Carries one progress report: Current and Total, which MTPSyncWindow turns into a percentage,
 * plus the count text and file name that it shows as given.
 */
using System;

namespace CalleVex.Widget.EasyStart.MTPSync
{
    public class ProgressEventArgs : EventArgs
    {
        public int Current { get; private set; }
        public int Total { get; private set; }
        public string CountDisplay { get; private set; }
        public string FileName { get; private set; }

        public ProgressEventArgs(
            int current, int total, string countDisplay, string fileName)
        {
            Current = current;
            Total = total;
            CountDisplay = countDisplay;
            FileName = fileName;
        }
    }
}
