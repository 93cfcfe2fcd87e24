namespace CalleVex.Widget.CDRip
{
  /// <summary>
  /// CD Ripping 상황을 반환
  /// </summary>
  /// <param name="percent">전체 진행율(0 ~ 100)</param>
  /// <param name="timeRemaining"> 남은 시간</param>
  /// <param name="totalCount">전체파일 갯수</param>
  /// <param name="curIdx">현재 index</param>
  /// <param name="fileName">현재 파일명</param>
  public delegate void OnProgressEventHandler(int percent, int timeRemaining, int totalCount, int curIdx, string fileName);  
}
