namespace CalleVex.Common.AttachedCommandBehavior
{
    /// <summary>
    /// Two-way item mapping between a master list and a target list; ConvertBack should undo
    /// Convert.
    /// </summary>
    public interface IListItemConverter
    {
        /// <summary>
        /// Method to convert a provided item, into something that the target List object can understand
        /// (for example: X.AddItem(listItem))
        /// </summary>
        /// <param name="masterListItem"></param>
        /// <returns></returns>
        object Convert(object masterListItem);

        /// <summary>
        /// Method to convert a target object, back to something the calling object can understand
        /// (for example: MasterList.Add(TReturn targetListItem))
        /// </summary>
        /// <param name="targetListItem"></param>
        /// <returns></returns>
        object ConvertBack(object targetListItem);
    }
}
