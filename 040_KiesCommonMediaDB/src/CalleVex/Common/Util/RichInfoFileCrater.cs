using System;
using System.Windows;
using System.Windows.Ink;
using System.Windows.Media.Animation;
using System.Security.Cryptography;
using System.Data;
using System.IO;
using System.Text;
using System.Xml;


namespace CalleVex.Common.Util
{
    /// <summary>
    /// RichInfoXMLFile 을 만드는 코드 영역
    /// </summary>
    class RichInfoXMLManager
    {
        /// <summary>
        /// 기본 Creator
        /// </summary>
        public RichInfoXMLManager()
        {
        }

        /// <summary>
        /// DataSet 까지 넣어준다.
        /// </summary>
        /// <param name="artworkTable">아트웍 테이블</param>
        public RichInfoXMLManager(DataTable artworkTable)
        {
            this.ArtworkTable = artworkTable;
        }

        /// <summary>
        /// 아트웍 테이블 Row를 ArtworkTable의 keyValue인 uri와 LookUp할 때 Mapping되는 DataTable
        /// </summary>
        public DataTable ArtworkTable
        {
            get;
            set;
        }

        /// <summary>
        /// 객체별 XML을 Merge하여 동일하 RichInfo.xml을 만드는 메소드
        /// </summary>
        /// <param name="filePath">파일이 위치하는 경로</param>
        /// <param name="amgTrackXML">amgTrack XML</param>
        /// <param name="amgAlbumXML">amgAlbum XML</param>
        /// <param name="amgPerformer">amgPerformer XML</param>
        /// <returns>성공 시 RichInfo.xml이 생성된 Full Path를, 실패 시 null을 반환</returns>
        public string MakeRichInfoXML(string filePath, string amgTrackXML, string amgAlbumXML, string amgPerformer)
        {
            // Parse failures in any of the three inputs throw out of this method; only a failed
            // save gives null.
            XmlDocument amgTrkDom = new XmlDocument();
            XmlDocument amgAlbDom = new XmlDocument();
            XmlDocument amgPerDom = new XmlDocument();

            amgTrkDom.LoadXml(amgTrackXML);
            amgAlbDom.LoadXml(amgAlbumXML);
            amgPerDom.LoadXml(amgPerformer);

            // The genre and artwork edits must run before ImportNode, because ImportNode
            // deep-copies the nodes and later edits to the source documents would not reach the
            // output.
            ChangeAlbumGenreToTrackGenre(amgTrkDom, amgAlbDom);
            ChangeAMGUriToArtwork_Album(amgAlbDom);
            ChangeAMGUriToArtwork_Performer(amgPerDom);

            XmlDocument xmlDom = new XmlDocument();
            xmlDom.LoadXml("<?xml version='1.0' encoding='UTF-8'?><SM_RichInfo xmlns:xsi='http://www.w3.org/2001/XMLSchema-instance' xsi:noNamespaceSchemaLocation='SM_RichInfo_Schema.xsd'/>");
            XmlNode root = xmlDom.SelectSingleNode("/SM_RichInfo");

            // 루트 노드에 Track / Album / Performer 노드 append
            root.AppendChild(xmlDom.ImportNode(amgTrkDom.SelectSingleNode("/Track"), true));
            root.AppendChild(xmlDom.ImportNode(amgAlbDom.SelectSingleNode("/Album"), true));
            root.AppendChild(xmlDom.ImportNode(amgPerDom.SelectSingleNode("/Performer"), true));

            // The file path must contain a dot, otherwise LastIndexOf gives -1 and Substring
            // throws; only the text after the last dot is replaced, e.g. C:\m\song.mp3 becomes
            // C:\m\song.xml.
            string xmlPath = filePath.Substring(0, filePath.LastIndexOf(".")) + ".xml";

            if (!SaveEncryptedXMLDocument(xmlDom, xmlPath))
            {
                return null;
            }

            return xmlPath;
        }

        /// <summary>
        /// Track의 Genre Description을 AmgAlbum을 참조하여 작성
        /// </summary>
        /// <param name="amgTrackXML">amgTrackXML</param>
        /// <param name="amgAlbumXML">amgAlbumXML</param>
        private void ChangeAlbumGenreToTrackGenre(XmlDocument amgTrackXML, XmlDocument amgAlbumXML)
        {
            // Both documents must have a GenreDesc node, otherwise this throws; the album genre
            // always overwrites the track genre.
            XmlNode amgAlblumGenre = amgAlbumXML.SelectSingleNode("/Album/GenreDesc");
            XmlNode amgTrackGenre = amgTrackXML.SelectSingleNode("/Track/GenreDesc");
            amgTrackGenre.InnerText = amgAlblumGenre.InnerText;
        }

        /// <summary>
        /// xmlNode의 uri Attribute를 찾아 Artwork XML 노드의 Value 값으로 Binary Base64 String을 넣어준다.
        /// </summary>
        /// <param name="xmlNode">Artwork 노드</param>
        private void ChangeAMGUriToArtwork(XmlNode xmlNode)
        {
            if (xmlNode == null)
            {
                return;
            }

            // Only the first attribute is checked, so the uri attribute must come first or the
            // node is left as it is.
            if (xmlNode.Attributes[0].Name.Equals("uri") == false)
            {
                return;
            }

            string value = xmlNode.Attributes[0].Value;

            if (string.IsNullOrEmpty(value))
            {
                return;
            }

            // With no ArtworkTable the node keeps its uri. Rows.Find needs a primary key on the
            // table, and a matched row's Artwork column must hold a byte[] for the cast.
            if (this.ArtworkTable != null)
            {
                DataRow resultRow = this.ArtworkTable.Rows.Find(value);
                if (resultRow == null)
                {
                    return;
                }

                xmlNode.InnerText = Convert.ToBase64String((byte[])resultRow["Artwork"]);
            }
        }

        /// <summary>
        /// 앨범 DOM에서 아트웍을 변경한다.
        /// </summary>
        /// <param name="xmlDom">사용자가 업데이트하고 싶은 Album DOM</param>
        private void ChangeAMGUriToArtwork_Album(XmlDocument xmlDom)
        {
            ChangeAMGUriToArtwork(xmlDom.SelectSingleNode("/Album/AlbumSimpleInfo/Artwork"));
        }

        /// <summary>
        /// 퍼포머 DOM에서 아트웍을 변경한다.
        /// </summary>
        /// <param name="xmlDom">사용자가 업데이트하고 싶은 Performer의 아트웍을 DOM</param>
        private void ChangeAMGUriToArtwork_Performer(XmlDocument xmlDom)
        {
            // Albums must exist, otherwise the foreach throws; a child without an Artwork node is
            // passed as null and skipped.
            XmlNode albumsNode = xmlDom.SelectSingleNode("/Performer/Albums");
            foreach (XmlNode albumNode in albumsNode)
            {
                ChangeAMGUriToArtwork(albumNode.SelectSingleNode("./Artwork"));
            }
        }   

        /// <summary>
        /// datatable에 있는 XML을 encrypt하여 저장 
        /// </summary>
        /// <param name="xmlDoc"></param>
        /// <param name="encryptedXMLFilePath"></param>
        /// <returns></returns>
        public bool SaveEncryptedXMLDocument(XmlDocument xmlDoc, string encryptedXMLFilePath)
        {
            try
            {
                /// iv vector
                byte[] iv = new byte[16];

                for (int i = 0; i < iv.Length; i++)
                    iv[i] = 0x00;


                /// AES settings 
                AesCryptoServiceProvider aesCSP = new AesCryptoServiceProvider();


                /// 128 bit 
                aesCSP.KeySize = 128;


                /// CBC mode 
                aesCSP.Mode = CipherMode.CBC;

                // The whole document is serialized as UTF-8 and encrypted in memory before the
                // file is opened, so a failed encryption never creates or truncates the file.
                byte[] plainTextBytes = Encoding.UTF8.GetBytes(xmlDoc.OuterXml);


                /// MemoryStream 
                MemoryStream memStream = new MemoryStream();


                /// AES Encryption(128bit, CBC) 
                CryptoStream cryptoStream = new CryptoStream
                    (memStream, aesCSP.CreateEncryptor(KDFClass.SecCryptoKDF(), iv), CryptoStreamMode.Write);
                cryptoStream.Write(plainTextBytes, 0, plainTextBytes.Length);
                // FlushFinalBlock writes the last padded block; without it the buffer lacks the
                // tail and the file cannot be decrypted.
                cryptoStream.FlushFinalBlock();
                // FileMode.Create overwrites any existing file at this path.
                FileStream file = File.Open(encryptedXMLFilePath, FileMode.Create);
                file.Write(memStream.ToArray(), 0, memStream.ToArray().Length);

                file.Close();
                return true;
            }
            catch (Exception ex)
            {
                Kies.Common.Util.OBRARENLogger.Log("[CTM] SaveEncryptedXMLDocument Error" + ex.ToString());
                return false;
            }

        }

    }

    public class KDFClass
    {
        private const int SHA1_DIGEST_VALUELEN = 20;
        private const int KDF_KEYLEN = 16; //128 media key
        private static byte[] InitSeed = new byte[64];
        /// <summary>
        /// 공통키 생성
        /// </summary>
        /// <returns>대칭저장물 알고리즘의 공통키</returns>
        public static byte[] SecCryptoKDF()
        {
            // The seed is hashed in counter mode: each round hashes the seed followed by a
            // four-byte counter, and the round outputs are concatenated and hashed once more.
            byte[] seedSt = InitSeed;

            //입력 seed값으로부터 해시를 연산할 때 필요한 반복횟수
            int indxSeed = seedSt.Length / SHA1_DIGEST_VALUELEN;

            //입력 seed 중에서 한번에 20살트를 사용하고도 남는 바이트의 개수
            int lastRemain = seedSt.Length % SHA1_DIGEST_VALUELEN;
            if (lastRemain > 0)
            {
                indxSeed++;
            }

            // The buffer holds one byte more than the rounds write; that last byte is never set
            // but still goes into the final hash.
            byte[] hashInput = new byte[(indxSeed * SHA1_DIGEST_VALUELEN) + 1];
            byte[] hashOut;

            int mergeLen = seedSt.Length + 4;
            int hashInputIndx = 0;
            byte[] mergedSt = new byte[mergeLen];
            byte[] hashCntSt = new byte[5];

            //SHA1 객체 생성
            SHA1CryptoServiceProvider sha1_Hasher = new SHA1CryptoServiceProvider();

            int foridx, forseedSt, forhashOut; // for 루프 index 단순화
            for (foridx = 0; foridx < indxSeed; foridx++)
            {
                // Only byte 3 holds the counter, big-endian in the first four bytes, so the
                // counter runs 1..indxSeed and must stay under 256.
                hashCntSt[3] = (byte)(foridx + 1);

                for (forseedSt = 0; forseedSt < mergeLen; forseedSt++)
                {
                    if (forseedSt < seedSt.Length)
                    {
                        mergedSt[forseedSt] = seedSt[forseedSt];
                    }
                    else if (forseedSt < (seedSt.Length + 4))
                    {
                        mergedSt[forseedSt] = hashCntSt[forseedSt - seedSt.Length];
                    }
                    else if (forseedSt < (seedSt.Length + 4))
                    {
                        mergedSt[forseedSt] = seedSt[forseedSt - seedSt.Length - 4];
                    }
                }

                hashOut = sha1_Hasher.ComputeHash(mergedSt);

                for (forhashOut = 0; forhashOut < SHA1_DIGEST_VALUELEN; forhashOut++)
                {
                    hashInput[hashInputIndx] = hashOut[forhashOut];
                    hashInputIndx++;
                }
            }

            hashOut = sha1_Hasher.ComputeHash(hashInput);

            byte[] hashOutKEK = new byte[KDF_KEYLEN];
            // The 20-byte SHA-1 output is cut to its first 16 bytes to match the 128-bit AES key.
            Array.Copy(hashOut, hashOutKEK, KDF_KEYLEN);

            sha1_Hasher.Clear();
            sha1_Hasher = null;

            return hashOutKEK;
        }
    }
}
