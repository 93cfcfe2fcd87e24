using RocketDivision.StarBurnX;

namespace CalleVex.Widget.CDRip
{
    public partial class GrabberHelper
    {
        /// <summary>
        /// Each grab runs on a grabber of its own; the last one made stays in m_grabber.
        /// </summary>
        private void InitializeGrabber()
        {
            m_isCanceled = false;
            m_currentGrabber = new GrabberClass();
            m_grabber = m_currentGrabber;
        }

        private void UninitializeCurrentGrabber()
        {
            m_currentGrabber = null;
            if (m_currentDrive != null)
            {
                m_currentDrive.UnlockTray();
            }
        }

        /// <summary>
        /// Marks the batch cancelled, so DoGrab stops before the next track, and cancels the track
        /// being grabbed.
        /// </summary>
        public void StopGrab()
        {
            m_isCanceled = true;
            Grabber grabber = m_currentGrabber;
            if (grabber != null)
            {
                grabber.Cancel();
            }
        }

        public void UninitializeGrabber()
        {
            StopGrab();
            m_grabber = null;
        }
    }
}
