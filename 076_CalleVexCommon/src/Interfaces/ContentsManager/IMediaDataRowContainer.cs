/*
 * Anything that exposes the DataRow objects it holds, as an array.
 */
using CalleVex.Common.Interfaces.ContentsManager;

namespace CalleVex.Common.Interfaces.ContentsManager
{
    using System.Data;

    public interface IMediaDataRowContainer
    {
        DataRow[] ContainedRows { get; }
    }
}
