/*
 * Carries one progress report, with position, total, a preformatted count text and a file name,
 * all set once by the constructor and read-only afterwards.
 */
using System;

namespace CalleVex.UI.Controls
{
    public class ProgressEventArgs : EventArgs
    {
        public int Current { get; private set; }
        public int Total { get; private set; }
        public string CountDisplay { get; private set; }
        public string FileName { get; private set; }

        public ProgressEventArgs(int current, int total, string countDisplay, string fileName)
        {
            Current = current;
            Total = total;
            CountDisplay = countDisplay;
            FileName = fileName;
        }
    }
}
