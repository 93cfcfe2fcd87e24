namespace AStoreUI.Controls
{
    public enum ViewType
    {
        /// <summary>
        /// MaxView is the last member, value 2.
        /// </summary>
        CarouselView,
        WrapView,
        MaxView
    }

    /// <summary>
    /// Side of placement, Top 0 through Right 3.
    /// </summary>
    public enum Place
    { 
        Top,
        Bottom,
        Left,
        Right,
    }

    /// <summary>
    /// Coverflow안에서의 View의 형태에 대한 Enum
    /// None label인 ComboBox를 표시하기 위해서 그냥 추가하였다.
    /// Binding하기 쉽게 변경
    /// </summary>
    public enum CoverflowViewType 
    {
        /// <summary>
        /// None is 0 so a ComboBox bound to this enum can show an empty choice.
        /// </summary>
        None,
        CarouseView,
        ThumbnailView,
        ViewMax
    }
}
