namespace DevComponents.WpfSchedule.Model
{
    /// <summary>
    /// Represents a collection of dates that are detected as holidays.
    /// </summary>
    public class HolidaysCollection
    {
    }
}
