namespace CalleVex.Widget.CDRip
{
  /// <summary>
  /// 압축 진행 상태를 반환
  /// </summary>
  /// <param name="percent">전체 진행율(0 ~ 100)</param>
  /// <param name="totalCount">진행할 전체 파일 갯수</param>
  /// <param name="curIdx">현재 진행중인 파일 index</param>
  /// <param name="fileName">현재 진행중인 파일 명</param>
  public delegate void OnCompressingEventHandler(int percent, int totalCount, int curIdx, string fileName);
}
