/*
 * DownArgs pairs an integer progress value with a DownStatus; both are set in the constructor and
 * stay writable afterwards.
 */
namespace Kies.Plugin.AStore.Controllers.Engines
{
    sealed class DownArgs
    {
        private int _progress;
        public int progress
        {
            get { return _progress; }
            set { _progress = value; }
        }

        private DownStatus _status;
        public DownStatus status
        {
            get { return _status; }
            set { _status = value; }
        }

        public DownArgs(int progress, DownStatus status)
        {
            _progress = progress;
            _status = status;
        }
    }

}
