// Stand-in for the native COM server smdecryptionLib, which decrypts the member token that the
// sign-in (single sign-on) server hands back after a login. The sign-in service is not rebuilt:
// this decryptor holds no key and decodes no token, so decodeMessage always reports failure and
// the member fields stay empty. Only the members that the callers use.
namespace smdecryptionLib
{
    public interface PublicDecryptor
    {
        /// <summary>Decodes an encrypted member token; 0 on success, anything else on failure.</summary>
        double decodeMessage(string key, string message);
        string GetID();
        string GetName();
        string GetEmail();
        string GetAnycall();
        string GetSens();
        string GetYepp();
        string GetCustomerID();
        string GetTelNumber();
        string GetGender();
        string GetBirthday();
    }

    public class PublicDecryptorClass : PublicDecryptor
    {
        private string _id, _name, _email, _anycall, _sens, _yepp, _customerId, _telNumber, _gender, _birthday;

        public double decodeMessage(string key, string message)
        {
            // No sign-in server key here: every token is refused.
            return -1;
        }

        public string GetID() { return _id; }
        public string GetName() { return _name; }
        public string GetEmail() { return _email; }
        public string GetAnycall() { return _anycall; }
        public string GetSens() { return _sens; }
        public string GetYepp() { return _yepp; }
        public string GetCustomerID() { return _customerId; }
        public string GetTelNumber() { return _telNumber; }
        public string GetGender() { return _gender; }
        public string GetBirthday() { return _birthday; }
    }
}
