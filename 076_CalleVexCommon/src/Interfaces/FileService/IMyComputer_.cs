namespace CalleVex.Common.Interfaces.FileService
{
    /// <summary>
    /// The "my computer" folder that lists the PC's drives; no new folder can be made in it.
    /// </summary>
    public interface IMyComputer_ : IFolder_
    {
    }
}
