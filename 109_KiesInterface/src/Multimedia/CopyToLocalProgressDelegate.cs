/*
 * Callback type for copy-to-local progress; handlers receive the sender and a
 * CopyToLocalProgressArgs.
 */
namespace Kies.Interface.Multimedia
{
    public delegate void CopyToLocalProgressDelegate(object sender, CopyToLocalProgressArgs e);
}
