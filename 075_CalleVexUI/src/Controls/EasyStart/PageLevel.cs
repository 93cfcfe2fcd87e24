/*
 * Page stages given explicit numbers: idle 0, processing 1, result 2.
 */
namespace CalleVex.UI.Controls.EasyStart
{
    public enum PageLevel 
    {
        Idle = 0x00,
        Processing = 0x01,
        Result = 0x02
    }
}
