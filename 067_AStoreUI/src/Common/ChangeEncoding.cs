namespace AStoreUI.Common
{
    using System;
    using System.Text;

    /// <summary>
    /// Sends a string through UTF-8 bytes and then UTF-16 bytes, and returns the decoded result.
    /// </summary>
    public static class ChangeEncoding
    {
        /// <summary>
        /// String_UTF8 To String_Unicode 
        /// </summary>
        /// <param name="utf8string">String UTF8</param>
        /// <returns>String Unicode</returns>
        public static string UTF8toUnicode(string utf8string)
        {
            // Create two different encodings.
            Encoding utf8 = Encoding.UTF8;
            Encoding encoding = Encoding.Unicode;

            // Convert the string into a byte array.
            byte[] encodedBytes = Encoding.Convert(Encoding.UTF8, Encoding.Unicode, utf8.GetBytes(utf8string));

            // Decode bytes into a char array.
            char[] decodedChars = new char[encoding.GetCharCount(encodedBytes, 0, encodedBytes.Length)];
            encoding.GetChars(encodedBytes, 0, encodedBytes.Length, decodedChars, 0);

            // Convert the chars into a string.
            string decodedString = new string(decodedChars);


            return decodedString;

        }
    }
}
