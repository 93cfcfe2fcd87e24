namespace CalleVex.Widget.CDRip
{
  /// <summary>
  /// CD Ripping이 종료되었을 때 발생되는 이벤트의 핸들러
  /// </summary>
  /// <param name="resultCode">처리 결과</param>
  public delegate void OnFinishProgressHandler(ResultCode resultCode);
}
