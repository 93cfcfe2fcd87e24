namespace StoreUI_ko_KR.Video
{
    /// <summary>
    /// SliderPositionChanged 를 핸들링하기 위한 별도의 delegate
    /// </summary>
    public delegate void SliderEventHandler(object sender, ModeChangedEventArgs args);
}
