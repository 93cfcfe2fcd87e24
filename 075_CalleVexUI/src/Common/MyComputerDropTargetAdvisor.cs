/*
 * Registers "ListFormat" as the supported format for list drops. When a drop completes, it returns
 * as soon as the dropped data carries any format in FormatList; otherwise it only queries that
 * data for SupportedFormat.
 */
using System.Windows;

namespace CalleVex.UI.Common
{
  public class MyComputerDropTargetAdvisor : ListDropTargetAdvisor
  {
    public MyComputerDropTargetAdvisor()
    {
      SupportedFormat = "ListFormat";
    }
    public override void OnDropCompleted(IDataObject obj, System.Windows.Point dropPoint)
    {
      if (FormatList != null)
      {
        foreach (string format in FormatList)
        {
          //Find Format key in dataobject formatlist
          if (obj.GetDataPresent(format))
          {
            return;
          }
        }
      }
      obj.GetDataPresent(SupportedFormat);
    }
  }
}
