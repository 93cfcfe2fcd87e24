/*
 * Carries progress state for an event: two long counters and two flags, all freely settable, with
 * no check that Current stays within Total.
 */
using System;

namespace Kies.Interface.Multimedia
{
    public class CopyToLocalProgressArgs : EventArgs
    {
        public long Current
        {
            get;
            set;
        }

        public long Total
        {
            get;
            set;
        }

        public bool Complete
        {
            get;
            set;
        }

        public bool IsSuccess
        {
            get;
            set;
        }
    }
}
