namespace Kies.Plugin.Phonebook.Data
{
    /// <summary>
    /// The characters beside digits that a phone number may hold on the current device: its
    /// profile's dial characters, set when a contact is edited under that profile.
    /// </summary>
    public static class PhoneNumberInputRule
    {
        private static string _dialChar = "pPwW+*#";

        public static string DialChar
        {
            get { return _dialChar; }
            set { _dialChar = string.IsNullOrEmpty(value) ? "pPwW+*#" : value; }
        }
    }
}
