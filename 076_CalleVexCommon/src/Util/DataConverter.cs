/*
 * Static converters between strings and bytes that never throw. Each one catches any exception,
 * logs it through OBRARENLogger and returns what it has so far. The base64 pair goes through
 * UTF-8. string2bytes and bytes2string write each byte as three decimal digits and read them back.
 */
using System;
using System.Collections.Generic;
using System.Text;

namespace CalleVex.Common.Util
{
    public static class DataConverter
    {
        public static string base64Encode(string data)
        {
            string encodedData = null;
            try
            {
                byte[] byte_data = new byte[data.Length];
                byte_data = System.Text.Encoding.UTF8.GetBytes(data);
                encodedData = Convert.ToBase64String(byte_data);
            }
            catch (Exception err)
            {
                OBRARENLogger.Log("Error in base64Encode" + err.Message);
            }
            return encodedData;
        }

        /// <summary>
        /// Invalid base64 throws FormatException inside, which is logged and gives null. Bytes that
        /// are not valid UTF-8 decode to replacement characters rather than failing.
        /// </summary>
        public static string base64Decode(string data)
        {
            string decodedData = null;

            try
            {
                System.Text.UTF8Encoding r_encodedData = new System.Text.UTF8Encoding();
                System.Text.Decoder utf8Decode = r_encodedData.GetDecoder();
                byte[] todecode_byte = Convert.FromBase64String(data);
                int charCount = utf8Decode.GetCharCount(todecode_byte, 0, todecode_byte.Length);
                char[] decoded_char = new char[charCount];
                utf8Decode.GetChars(todecode_byte, 0, todecode_byte.Length, decoded_char, 0);
                decodedData = new String(decoded_char);
            }
            catch (Exception err)
            {
                OBRARENLogger.Log("Error in base64Decode" + err.Message);
            }
            return decodedData;
        }

        /// <summary>
        /// Reads three characters at a time, so "007200" gives {7, 200}. A length not divisible by
        /// 3, or a chunk above 255, throws inside, and only the bytes parsed before it are
        /// returned. For example, "0072" gives {7}, and empty input gives an empty array.
        /// </summary>
        public static byte[] string2bytes(string data)
        {
            List<byte> listData = new List<byte>();

            try
            {
                for (int i = 0; i < data.Length; i += 3)
                {
                    string strPart = data.Substring(i, 3);
                    byte pbyte = Convert.ToByte(strPart);

                    listData.Add(pbyte);
                }
            }
            catch (Exception err)
            {
                OBRARENLogger.Log("Error in string2bytes" + err.Message);
            }
            return listData.ToArray();
        }

        /// <summary>
        /// Each byte becomes three digits, so {7, 200} gives "007200". An empty array returns null,
        /// not "", because convertedData starts out null.
        /// </summary>
        public static string bytes2string(byte[] data)
        {
            string convertedData = null;

            try
            {
                foreach (byte abyte in data)
                {
                    convertedData += abyte.ToString("d3");
                }
            }
            catch (Exception err)
            {
                OBRARENLogger.Log("Error in bytes2string" + err.Message);
            }
            return convertedData;
        }
    }
}
