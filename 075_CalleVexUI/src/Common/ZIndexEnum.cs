/*
 * Z-index layers spaced 1000 apart: docked elements lowest, then the selected one, then topmost.
 */
namespace CalleVex.UI.Common
{
    public enum ZIndexEnum
    {
        Dock = 10000,
        Selected = 11000,
        TopMost = 12000
    }
}
