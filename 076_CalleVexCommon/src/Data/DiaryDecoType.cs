/*
 * Two diary decoration kinds: Memo is 0 and Sticker is 1.
 */
namespace CalleVex.Common.Data
{
    public enum DiaryDecoType
    {
        Memo = 0,
        Sticker = 1
    }
}
