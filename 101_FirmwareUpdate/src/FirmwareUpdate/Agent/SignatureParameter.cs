namespace FirmwareUpdate.Agent
{
    /// <summary>
    /// The parts of a digest-style signature that GenerateSignature hashes:
    /// type:nonce:nc, then realm:signature.
    /// </summary>
    public class SignatureParameter
    {
        public string type;
        public string nc;
        public string realm;
        public string nonce;
        public string signature;

        public SignatureParameter(string type, string nc, string realm, string nonce, string signature)
        {
            this.type = type;
            this.nc = nc;
            this.realm = realm;
            this.nonce = nonce;
            this.signature = signature;
        }
    }
}
