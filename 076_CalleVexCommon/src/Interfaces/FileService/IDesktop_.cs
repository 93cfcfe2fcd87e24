namespace CalleVex.Common.Interfaces.FileService
{
    /// <summary>
    /// The desktop folder, root of the PC's folder tree.
    /// </summary>
    public interface IDesktop_ : IFolder_
    {
    }
}
