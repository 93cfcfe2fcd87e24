/*
 * Three enter value choices: Mid, Small, or Default, with Mid as 0.
 */
namespace CalleVex.UI.Controls
{
    public enum EnterValueEnum { Mid, Small, Default }

}
