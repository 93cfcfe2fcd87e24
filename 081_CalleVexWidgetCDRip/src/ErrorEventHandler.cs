using System;

namespace CalleVex.Widget.CDRip
{
  /// <summary>
  /// Exception 발생 시 호출되는 Delegate
  /// </summary>
  /// <param name="e">SDKException</param>
  public delegate void ErrorEventHandler(SDKException e);
}
