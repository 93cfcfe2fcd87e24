namespace CalleVex.MainStage
{
    /// <summary>
    /// Counts the top-most sub-frames while MainFrame orders the frames of a stage.
    /// </summary>
    public class TopMostChange
    {
        public int topMostCount;
    }
}
