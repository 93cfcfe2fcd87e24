/*
 * Names the data a choice can hold: date parts, national, phone, card and card year and month.
 */
using System.Windows;
using System.Windows.Controls;
using System.Windows.Media.Animation;
    


namespace AStoreUI.Controls
{
    public enum ChoiseData
    {
        Year,
        Month,
        Day,
        National,
        Phone,
        Card,
        YearOfCard,
        MonthOfCard
    }
}
