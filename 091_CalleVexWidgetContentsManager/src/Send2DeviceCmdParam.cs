/*
 * Bundles a device connection with the context menu type it came from; the constructor sets both
 * and public setters allow later change.
 */
using CalleVex.Common.Interfaces.DeviceManagement;

namespace CalleVex.Widget.ContentsManager
{
    public class Send2DeviceCmdParam
    {
      public IDeviceConnection Connection{get;set;}
      public ContextMenuType SenderType { get; set; }
                  
      public Send2DeviceCmdParam(IDeviceConnection connection, ContextMenuType senderType)
	  {
          Connection = connection;
          SenderType = senderType;
	  }

    }
}
