namespace Kies.Plugin.StoreLib.Utils
{
    /// <summary>
    /// The stores' symmetric (Rijndael) encryption of the values they keep in the registry. The
    /// AStore registry engine holds one; no caller encrypts or decrypts through it yet, so it has no
    /// members.
    /// </summary>
    public class RijndaelEncryption
    {
    }
}
