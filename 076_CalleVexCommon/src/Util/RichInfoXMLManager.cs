/*
 * Builds an encrypted rich info file from three XML strings for a track, an album and a performer.
 * MakeRichInfoXML copies the album genre into the track. It then replaces each Artwork element
 * whose uri is found in the artwork table with that artwork's bytes in base64. Next it imports the
 * three roots under a new SM_RichInfo root and saves the result at the source path with an .xml
 * extension. SaveEncryptedXMLDocument encrypts with AES-128 in CBC mode, using the key from
 * KDFClass.SecCryptoKDF.
 */
using System;
using System.Linq;
using System.Text;
using System.Xml;
using System.IO;
using System.Security.Cryptography;
using System.Data;
using CalleVex.Common.Data;

namespace CalleVex.Common.Util
{
    class RichInfoXMLManager
    {
        public RichInfoXMLManager()
        {

        }

        public string MakeRichInfoXML(string filePath, string amgTrackXML, string amgAlbumXML, string amgPerformer)
        {

            XmlDocument amgTrackXmlDom = new XmlDocument();
            XmlDocument amgAlbumXmlDom = new XmlDocument();
            XmlDocument amgPerformerDom = new XmlDocument();

            // With null resolvers, LoadXml fetches no external DTDs or entities named in the input
            // strings.
            amgTrackXmlDom.XmlResolver = null;
            amgAlbumXmlDom.XmlResolver = null;
            amgPerformerDom.XmlResolver = null;

            amgTrackXmlDom.LoadXml(amgTrackXML);
            amgAlbumXmlDom.LoadXml(amgAlbumXML);
            amgPerformerDom.LoadXml(amgPerformer);

            // These edits change the source documents before ImportNode runs, because the deep
            // copies taken below would not see later changes.
            ChangeAlbumGenreToTrackGenre(amgTrackXmlDom, amgAlbumXmlDom);

            ChangeAMGUriToArtwork_Album(amgAlbumXmlDom);
            ChangeAMGUriToArtwork_Performer(amgPerformerDom);

            XmlDocument richInfoDom = new XmlDocument();
            richInfoDom.LoadXml("<?xml version='1.0' encoding='UTF-8'?>" +
                            "<SM_RichInfo xmlns:xsi='http://www.w3.org/2001/XMLSchema-instance'" +
                                " xsi:noNamespaceSchemaLocation='SM_RichInfo_Schema.xsd'/>");

            // Each import appends a deep copy, so the root holds Track, Album and Performer in
            // that order.
            XmlNode rootNode = richInfoDom.SelectSingleNode("/SM_RichInfo");

            rootNode.AppendChild(richInfoDom.ImportNode(amgTrackXmlDom.SelectSingleNode("/Track"), true));

            rootNode.AppendChild(richInfoDom.ImportNode(amgAlbumXmlDom.SelectSingleNode("/Album"), true));

            rootNode.AppendChild(richInfoDom.ImportNode(amgPerformerDom.SelectSingleNode("/Performer"), true));

            // Replaces everything after the last dot, so "C:\Music\song.mp3" becomes
            // "C:\Music\song.xml". The path must contain a dot; otherwise LastIndexOf returns -1
            // and Substring throws.
            string fileName = filePath.Substring(0, filePath.LastIndexOf(".")) + ".xml";

            if (!SaveEncryptedXMLDocument(richInfoDom, fileName))
            {
                return null;
            }
            else
            {
                return fileName; // 원래 파일은 SaveEncryptedXMLDocument해주는데 상위 호출 부분에서 리턴값을 취해주니까 리턴해준다.
            }
        }

        #region ChangeAMGUriToArtwork
        /// <summary>
        /// Both documents must have a GenreDesc under their root. The track's text is overwritten
        /// with the album's, so the album genre wins.
        /// </summary>
        private void ChangeAlbumGenreToTrackGenre(XmlDocument amgTrackXML, XmlDocument amgAlbumXML)
        {
            XmlNode nodeAlbumGenreDesc;
            XmlNode nodeTrackGenreDesc;

            nodeAlbumGenreDesc = amgAlbumXML.SelectSingleNode("/Album/GenreDesc");
            nodeTrackGenreDesc = amgTrackXML.SelectSingleNode("/Track/GenreDesc");

            nodeTrackGenreDesc.InnerText = nodeAlbumGenreDesc.InnerText;
        }

        /// <summary>
        /// Acts only when the node exists, its first attribute is named uri and has a value, and
        /// the table's primary-key lookup finds a row. The element's children are then replaced by
        /// the base64 form of the row's Artwork bytes, and its attributes stay. In every other case
        /// the node is left unchanged.
        /// </summary>
        private void ChangeAMGUriToArtwork(XmlNode xmlNode)
        {
            if (xmlNode == null)
                return;

            if (!xmlNode.Attributes[0].Name.Equals("uri"))
                return;

            var amgUri = xmlNode.Attributes[0].Value;
            if (string.IsNullOrEmpty(amgUri))
                return;

            DataRow row = DBManager.Instance.GetTable(DBManager._tableEnum.TableMusicArtworks).Rows.Find(amgUri);
            if (row == null)
                return;

            xmlNode.InnerText = System.Convert.ToBase64String((byte[])row["Artwork"]);
        }

        private void ChangeAMGUriToArtwork_Album(XmlDocument xmlDom)
        {
            XmlNode artworkNode = xmlDom.SelectSingleNode("/Album/AlbumSimpleInfo/Artwork");

            ChangeAMGUriToArtwork(artworkNode);
        }

        /// <summary>
        /// The performer document must contain Albums. Each album's Artwork child is converted, and
        /// an album without one passes null, which the helper ignores.
        /// </summary>
        private void ChangeAMGUriToArtwork_Performer(XmlDocument xmlDom)
        {
            XmlNode albums = xmlDom.SelectSingleNode("/Performer/Albums");

            foreach (XmlNode album in albums)
            {
                ChangeAMGUriToArtwork(album.SelectSingleNode("./Artwork"));
            }
        }
        #endregion

        /// <summary>
        /// Any failure, from deriving the key to writing the file, is logged and returned as false.
        /// FileMode.Create overwrites an existing file.
        /// </summary>
        public bool SaveEncryptedXMLDocument(XmlDocument xmlDoc, string encryptedXMLFilePath)
        {
            try
            {
                // Sixteen bytes, the AES block size that CBC needs for its IV.
                byte[] myIV = new byte[16];

                System.Security.Cryptography.AesCryptoServiceProvider tdes = new System.Security.Cryptography.AesCryptoServiceProvider();
                tdes.KeySize = 128;
                tdes.Mode = CipherMode.CBC;

                byte[] data = System.Text.Encoding.UTF8.GetBytes(xmlDoc.OuterXml);


                MemoryStream ms = new MemoryStream();
                CryptoStream cs = new CryptoStream(ms,
                tdes.CreateEncryptor(KDFClass.SecCryptoKDF(), myIV), CryptoStreamMode.Write);
                cs.Write(data, 0, data.Length);
                // FlushFinalBlock pads and writes the last block, so the memory stream holds the
                // whole ciphertext before it is copied out. With the default PKCS7 padding, 100
                // bytes of XML become 112.
                cs.FlushFinalBlock();

                FileStream fs = System.IO.File.Open(encryptedXMLFilePath, FileMode.Create);

                fs.Write(ms.ToArray(), 0, ms.ToArray().Length);

                fs.Close();

                return true;
            }
            catch (Exception err)
            {
                OBRARENLogger.Log("[CTM] SaveEncryptedXMLDocument Error" + err.ToString());
                return false;
            }
        }
    }

    public class KDFClass
    {
        // Defines
        private const Int32 SHA1_DIGEST_VALUELEN = 20;
        private const Int32 KDF_KEYLEN = 16;

        // placeholder: supply the key derivation seed
        private static byte[] InitSeed = new byte[64];

        /// <summary>
        /// Each round hashes the seed followed by a 4-byte counter, the digests are joined, and
        /// that buffer is hashed again; the first 16 bytes become the AES-128 key. With the 64-byte
        /// seed, 64 / 20 is 3 with remainder 4, so NRound is 4 and each input is 68 bytes. The
        /// buffer is 4 × 20 + 1 = 81 bytes; its last byte is never written and stays 0, but it
        /// still goes into the final hash.
        /// </summary>
        public static byte[] SecCryptoKDF()
        {
            byte[] seed = InitSeed;

            Int32 NRound = seed.Length / SHA1_DIGEST_VALUELEN;
            Int32 nRem = seed.Length % SHA1_DIGEST_VALUELEN;

            if (nRem > 0)
            {
                NRound++;
            }

            byte[] Hash_messageBuffer = new byte[NRound * SHA1_DIGEST_VALUELEN + 1];
            byte[] hash;

            Int32 nCatLen = seed.Length + 4; // concatenation Length: seed.Length + 4 byte Counter value(1 ~ NRound)
            Int32 Hash_messageCnt = 0;
            Int32 i, j, k;
            byte[] input = new byte[nCatLen];
            byte[] counterBuf = new byte[5];

            SHA1CryptoServiceProvider provider = new SHA1CryptoServiceProvider();

            for (i = 0; i < NRound; i++)
            {
                // Only the lowest counter byte is set, so the counter reads 00 00 00 01 up to
                // NRound. counterBuf[4] is never copied.
                counterBuf[3] = (byte)(i + 1);
                for (j = 0; j < nCatLen; j++)
                {
                    if (j < seed.Length)
                    {
                        input[j] = seed[j]; // seed 데이터 입력
                    }
                    else if (j < seed.Length + 4)
                    {
                        input[j] = counterBuf[j - seed.Length]; // Counter 데이터 입력 1 ~ Nround
                    }
                }

                hash = provider.ComputeHash(input);

                for (k = 0; k < SHA1_DIGEST_VALUELEN; k++)
                {
                    Hash_messageBuffer[Hash_messageCnt] = hash[k];
                    Hash_messageCnt++;
                }
            }

            hash = provider.ComputeHash(Hash_messageBuffer);
            byte[] hashResult = new byte[KDF_KEYLEN];
            Array.Copy(hash, hashResult, KDF_KEYLEN);

            return hashResult;
        }
    }
}
