namespace AStoreUI.Controls
{
    /// <summary>
    /// DetailView에 있는 Tabs를 이야기한다.
    /// </summary>
    public enum DetailTabs
    {
        /// <summary>
        /// Tab「Description」に変更する。 + contents switch
        /// </summary>
        Description,

        /// <summary>
        /// Tab「Screenshot」に変更する。 + contents switch
        /// </summary>
        Screenshot,

        /// <summary>
        /// Tab「Comments」に変更する。 + contents switch
        /// </summary>
        Comments,

        /// <summary>
        /// Tab「Event」に変更する。 + contents switch
        /// </summary>
        Event
    }
}
