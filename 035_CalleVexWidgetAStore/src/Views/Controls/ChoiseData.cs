/*
 * Nine choice-data kinds; None is 0 and so the default.
 */
namespace CalleVex.Widget.AStore.Views.Controls
{
    public enum ChoiseData
    {
        None, Year, Month, Day, National, Phone, Card, YearOfCard, MonthOfCard
    }
}
