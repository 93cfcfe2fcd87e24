/*
 * Two plain data holders carry values to callers: one pairs a phone action type with a numeric ID,
 * the other holds current, total and sequence counters for progress reporting.
 */
namespace CalleVex.Sync
{
    public class PhoneActionArgs
    {
        public PhoneActionType actionType;
        public uint iID;

        public PhoneActionArgs(PhoneActionType actionType, uint iID)
        {
            this.actionType = actionType;
            this.iID = iID;
        }
    }

    public class ProgressEventArgs
    {
        public int iCurrent;
        public int iTotal;
        public int iSequence;

        public ProgressEventArgs(int iCurrent, int iTotal, int iSequence)
        {
            this.iCurrent = iCurrent;
            this.iTotal = iTotal;
            this.iSequence = iSequence;
        }
    }
}
