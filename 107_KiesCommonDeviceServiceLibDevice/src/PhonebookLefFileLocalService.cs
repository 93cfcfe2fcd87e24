/*
 * Reads a phonebook from a fixed-layout binary LEF file into PhoneBookData. The file holds a
 * 124-byte header with the item count in bytes 28 and 29, then 50 group records of 96 bytes each,
 * then item records of 721 bytes each. LoadLefFile walks these records with a shared read offset.
 * It builds the group list with a not-assigned group first, gives every item a fresh record ID,
 * and links items to groups by name.
 */
using System;
using System.Diagnostics;
using System.IO;
using System.Text;
using Kies.Common.DeviceServiceLib.DeviceDataService.Data;
using Kies.Common.DeviceServiceLib.DeviceDataService.Phonebook;
using Kies.Locale;

namespace Kies.Common.DeviceServiceLib.DeviceDataService
{
    public class PhonebookLefFileLocalService: PhonebookLocalService
    {
        /// <summary>
        /// Photo type given to items whose stored photo path names an existing file.
        /// </summary>
        private readonly string _defaultImageType = "IMAGE_PHOTO";
        
        public PhonebookLefFileLocalService(string filePath, OnStateChanged stateChanged)
            : base(filePath, stateChanged, "")
        {
        }

        public override string FilePassword
        {
            get
            {
                return "";
            }
        }

        public override ServiceState LoadFile()
        {
            return this.LoadLefFile();
        }

        private ServiceState LoadLefFile()
        {
            // The whole file is read into memory, and the byte array is then read at fixed
            // offsets.
            FileStream filestream = new FileStream(_filePath, FileMode.Open, FileAccess.Read);
            int length = (int)filestream.Length;
            byte[] src = new byte[length];
            filestream.Read(src, 0, length);
            filestream.Close();
            // Files shorter than the header are rejected before any offset is read.
            if (src.Length < 124)
            {
                throw new InvalidDataException();
            }
            //파일의 맨 처음은 기타로 전화번호부내의 아이템은 없고 전화번호부 그룹의 정보만을 나타낸다.
            byte[] temp = new byte[2];
            temp[0] = src[28];
            temp[1] = src[29];
            Encoding.UTF8.GetString(temp);

            // The item count is a little-endian 16-bit value: bytes 0x03 and 0x00 give 3 items.
            int LefPhoneBookItemCount = TransBTYE2WORD_INT((byte)temp[0], (byte)temp[1]);
            
            temp[0] = src[48];
            temp[1] = src[49];
            TransBTYE2WORD_INT((byte)temp[0], (byte)temp[1]);

            // The first group record starts right after the header; its name is read only to
            // advance the offset and is not added.
            int ReadPos = 124;	//LefPhoneBookItemCount기타는 124이다.
            string groupName = GetLefPhoneBookGroup(src, 12, ref ReadPos);

            PhoneBookGroupItems tempGroupItems = new PhoneBookGroupItems();
            // The not-assigned group is always first in the list and gets the first record ID.
            PhoneBookGroupItem newGroupItem = PhoneBookGroupItem.CreateNotAssignedGroup();
            newGroupItem.RecordID = tempGroupItems.AllocateNewRecordID();
            tempGroupItems.Add(newGroupItem);

            //그룹이름이 있다면 ( 이름이 있으면 길이는 0보다 크다 )
            for (int i = 0; i < 49; i++)
            {
                // The remaining 49 group records follow in 96-byte steps, so items start at 124 +
                // 50 × 96 = 4924. Empty names and names already present are skipped.
                groupName = GetLefPhoneBookGroup(src, 12, ref ReadPos);
                if ((groupName.Length > 0) && (tempGroupItems.GetIndexByName(groupName) == -1))
                {
                    PhoneBookGroupItem data = new PhoneBookGroupItem();
                    data.GroupName = groupName;
                    data.RecordID = tempGroupItems.AllocateNewRecordID();
                    data.PhotoType = "NONE";
                    tempGroupItems.Add(data);
                }
            }
            
            PhonebookItem phonebookItem = null;
            PhonebookItem temp2 = null;
            PhonebookItems tempPhonebookItems = new PhonebookItems();
            GroupMatchItems tempMacthItems = new GroupMatchItems();
            // Each item record is 721 bytes, so item i starts at 4924 + 721 × i; for example, the
            // second item starts at 5645.
            for (int i = 0; i < LefPhoneBookItemCount; i++)
            {
                // The group name is reset before each record because GetLefPhoneBookItem sets it
                // only when the record's group field is non-empty.
                groupName = string.Empty;
                temp2 = GetLefPhoneBookItem(src, 12, ref ReadPos, ref groupName);
                if (temp2 != null)
                {
                    phonebookItem = new PhonebookItem();                    
                    phonebookItem = (PhonebookItem)temp2.Clone();
                    // The clone gets a new record ID from the local list, and the group match
                    // refers to that ID.
                    phonebookItem.RecordID = tempPhonebookItems.AllocateNewRecordID();
                    // Items with no group name, or whose name equals one of the listed literals,
                    // get no match and stay outside every named group.
                    if ((groupName.Length > 0) &&
                        ( (groupName != "미지정")            &&
                          ( groupName != "그룹 미지정")      &&
                          ( groupName != "미지정")           &&
                          (groupName != "그룹 미지정")       ) )
                    {
                        GroupMacthItem match = new GroupMacthItem();
                        match.PB_ID = phonebookItem.RecordID;

                        // The first group with the same name supplies GROUP_ID; if none matches,
                        // the match is still added with GROUP_ID left unassigned.
                        foreach (PhoneBookGroupItem groupItem in tempGroupItems)
                        {
                            if (groupItem.GroupName == groupName)
                            {
                                match.GROUP_ID = groupItem.RecordID;
                                break;
                            }
                        }
                        tempMacthItems.Add(match);
                    }
                    tempPhonebookItems.Add(phonebookItem);
                }
            }
            PhoneBookData tempPbItems = new PhoneBookData();
            tempPbItems.groupList = tempGroupItems;
            tempPbItems.dataList = tempPhonebookItems;
            tempPbItems.matchList = tempMacthItems;
            // The loaded lists replace earlier data only after all records are read; a read error
            // throws before this point.
            this._data = tempPbItems;
            return ServiceState.Loaded;
        }

        private PhonebookItem GetLefPhoneBookItem(byte[] bFile, int size, ref  int ReadPos, ref string groupName)
        {
            // The check covers the 538 bytes that the fields below read; the record stride of 721
            // bytes is applied at the end.
            if (ReadPos < 0 || ReadPos + 538 > bFile.Length)
            {
                throw new InvalidDataException();
            }

            PhonebookItem m_PIMSPhoneBookItem = new PhonebookItem();
            // LEF의 주소값 변환하기
            byte[] TempByte;
            TelNumbers telNumber;

            Encoding encoding = Encoding.Default;

            // 기타주머니 길이 
            TempByte = new byte[33];

            int index = 0;
            int j = 0;
            UInt16 hibyte;
            UInt16 lobyte;
            // 이미지 파일을 넣지 않았어도 31번지~ 96번지길이까지 + 2 는 있어야 온 다.(63바이트 이기 때문에)
            int ReadPos_Buff = ReadPos + 6;   // 이미지 경로 길이  

            string Buff;

            TempByte = new byte[65];

            // The photo path occupies record bytes 6 to 70 and is decoded with Encoding.Default,
            // with NUL padding removed.
            for (index = 0; index < 65; index++)
            {
                TempByte[index] = bFile[ReadPos_Buff];
                ReadPos_Buff++;
            }
            Buff = encoding.GetString(TempByte);
            Buff = Buff.Replace("\0", "");
            // An empty path leaves the photo fields untouched; a path that names no existing file
            // sets type NONE and clears the thumbnail.
            if (Buff.Length > 0)
            {
                if (File.Exists(Buff))
                {
                    m_PIMSPhoneBookItem.Photo_Type = _defaultImageType;
                    m_PIMSPhoneBookItem.ThumbNailPath = Buff;
                }
                else
                {
                    m_PIMSPhoneBookItem.Photo_Type = "NONE";
                    m_PIMSPhoneBookItem.ThumbNailPath = null;
                }
            }

            // 음성 인식여부 
            ReadPos_Buff += 2;

            // After two skipped bytes, record byte 73 holds the voice-recognition flag; any
            // non-zero value means true.
            if (bFile[ReadPos_Buff] == 0)
            {
                m_PIMSPhoneBookItem.VoiceRecognition = false;
            }
            else
            {
                m_PIMSPhoneBookItem.VoiceRecognition = true;
            }
            ReadPos_Buff += 1;

            // 전화번호 5개 33바이트
            TempByte = new byte[33];
            index = 0;
            // Five phone slots of 36 bytes each follow from record byte 74: 33 number bytes, one
            // type byte and two shortcut bytes. The slot size is the same whether or not a number
            // is present.
            for (; index < 5; index++)
            {
                j = 0;
                for (; j < 33; j++)
                {
                    // Only ASCII digits are kept; other bytes become NUL and are dropped, so a
                    // stored 010-1234 becomes 0101234.
                    if (bFile[ReadPos_Buff] >= 48 && bFile[ReadPos_Buff] <= 57)
                    {
                        TempByte[j] = bFile[ReadPos_Buff];
                    }
                    else
                    {
                        TempByte[j] = 0;
                    }
                    ReadPos_Buff++;
                }
                Buff = encoding.GetString(TempByte);
                Buff = Buff.Replace("\0", null);
                if (Buff.Length > 0)
                {
                    telNumber = new TelNumbers();
                    telNumber.Value = Buff;

                    // Type codes 0 to 4 map to the listed types; any other code falls back to
                    // Mobile.
                    if (bFile[ReadPos_Buff] == 0)
                    {
                        telNumber.Type = TelNumbers.TEL_TYPE.Mobile;
                    }
                    else if (bFile[ReadPos_Buff] == 1)
                    {
                        telNumber.Type = TelNumbers.TEL_TYPE.LandlinePrivate;
                    }
                    else if (bFile[ReadPos_Buff] == 2)
                    {
                        telNumber.Type = TelNumbers.TEL_TYPE.LandlineBusiness;
                    }
                    else if (bFile[ReadPos_Buff] == 3)
                    {
                        telNumber.Type = TelNumbers.TEL_TYPE.Etc;
                    }
                    else if (bFile[ReadPos_Buff] == 4)
                    {
                        telNumber.Type = TelNumbers.TEL_TYPE.Fax;
                    }
                    else
                    {
                        telNumber.Type = TelNumbers.TEL_TYPE.Mobile;
                    }
                    ReadPos_Buff++;

                    hibyte = (UInt16)bFile[ReadPos_Buff];
                    lobyte = (UInt16)bFile[ReadPos_Buff + 1];

                    int nVal = TransBTYE2WORD_INT((byte)hibyte, (byte)lobyte);
                    // The shortcut is a little-endian 16-bit value; 0xFFFF, with both bytes 0xFF,
                    // leaves TelShortCut unset.
                    if (nVal != 0xFFFF)
                    {
                        telNumber.TelShortCut = nVal;
                    }
                    m_PIMSPhoneBookItem.TelNum.Add(telNumber);
                    ReadPos_Buff += 2;
                }
                else
                {
                    // An empty slot skips its type and shortcut bytes so that the next slot stays
                    // aligned.
                    ReadPos_Buff += 3;
                }
            }


            // 이름 17바이트
            TempByte = new byte[17];
            // The name starts at record byte 254 and is stored whole as FirstName.
            for (index = 0; index < 17; index++)
            {
                TempByte[index] = bFile[ReadPos_Buff];
                ReadPos_Buff++;
            }

            Buff = encoding.GetString(TempByte);
            Buff = Buff.Replace("\0", "");
            if (Buff.Length > 0)
            {
                m_PIMSPhoneBookItem.FirstName = Buff;
            }

            // 이메일 최대 65글자
            TempByte = new byte[65];
            for (index = 0; index < 65; index++)
            {
                TempByte[index] = bFile[ReadPos_Buff];
                ReadPos_Buff++;
            }
            Buff = encoding.GetString(TempByte);
            Buff = Buff.Replace("\0", "");
            if (Buff.Length > 0)
            {
                // Only the first email entry is filled, and one is added when the list is empty.
                if (m_PIMSPhoneBookItem.Email.Count == 0)
                {
                    m_PIMSPhoneBookItem.Email.Add(new NormalData());
                }
                m_PIMSPhoneBookItem.Email[0].Value = Buff;
            }

            // 메모 최대 89글자
            TempByte = new byte[89];
            for (index = 0; index < 89; index++)
            {
                TempByte[index] = bFile[ReadPos_Buff];
                ReadPos_Buff++;
            }
            Buff = encoding.GetString(TempByte);
            Buff = Buff.Replace("\0", "");
            if (Buff.Length > 0)
            {
                m_PIMSPhoneBookItem.Memo = Buff;
            }

            // 생년월일 타입 
            if (bFile[ReadPos_Buff] == '+')
            {
                m_PIMSPhoneBookItem.BirthdayType = 0; // MD_Desktop::BIRTH_SOLAR
            }
            else
            {
                m_PIMSPhoneBookItem.BirthdayType = 1; // MD_Desktop::BIRTH_LUNAR;
            }
            ReadPos_Buff++;

            // The birthday text is expected as yyyyMMdd in the 9 bytes from record byte 426, right
            // after the one-byte birthday type.
            TempByte = new byte[9];
            for (index = 0; index < 9; index++)
            {
                TempByte[index] = bFile[ReadPos_Buff];
                ReadPos_Buff++;
            }

            Buff = encoding.GetString(TempByte);
            Buff = Buff.Replace("\0", "");
            if (Buff.Length > 0)
            {
                try
                {
                    // The text is split into year, month and day, so 19850312 becomes 1985-03-12.
                    // A date of 1900-01-01 leaves Birthday unset, and text shorter than eight
                    // characters or an invalid date is caught and only traced.
                    string convertString = string.Format("{0}-{1}-{2}", Buff.Substring(0, 4), Buff.Substring(4, 2), Buff.Substring(6, 2));
                    DateTime newDate = DateTime.Parse(convertString);
                    if (newDate.ToString("yyyy-MM-dd") != new DateTime(1900, 1, 1).ToString("yyyy-MM-dd"))
                    {
                        m_PIMSPhoneBookItem.Birthday = DateTime.Parse(convertString);
                    }
                }
                catch
                {
                    Trace.WriteLine("[PhonebookLocalService]Lef중에 유효하지 않은 날짜 값이 있습니다");
                }
            }

            // 주소 최대 32글자
            TempByte = new byte[33];
            for (index = 0; index < 33; index++)
            {
                TempByte[index] = bFile[ReadPos_Buff];
                ReadPos_Buff++;
            }
            Buff = encoding.GetString(TempByte);
            Buff = Buff.Replace("\0", "");
            if (Buff.Length > 0)
            {
                // The address text fills AddrExt of the first address, which is created when
                // missing, and marks it Private.
                if (m_PIMSPhoneBookItem.Address.Count == 0)
                {
                    m_PIMSPhoneBookItem.Address.Add(new Addresses());
                }
                m_PIMSPhoneBookItem.Address[0].AddrExt = Buff;
                m_PIMSPhoneBookItem.Address[0].Type = CommonTypeElement.TYPE.Private;
            }

            // 클립처리 
            ReadPos_Buff += 1;
            TempByte = new byte[64];
            // After six skipped bytes, the group field spans record bytes 474 to 537. NUL, 0x01,
            // 0x14 and colons are removed before the remainder is handed back as groupName.
            ReadPos_Buff += 5;
            for (index = 0; index < 64; index++)
            {
                TempByte[index] = bFile[ReadPos_Buff];
                ReadPos_Buff++;
            }

            Buff = encoding.GetString(TempByte);
            Buff = Buff.Replace("\0", null);
            Buff = Buff.Replace("\x1", null);
            Buff = Buff.Replace(":", null);
            Buff = Buff.Replace("\x14", null);
            if (Buff.Length > 0)
            {
                groupName = Buff;
            }
            // 나머지는 read_nback으로 읽을수 있지만 제거 길이는 정해져 있다.
            ReadPos = ReadPos + 721;
            return m_PIMSPhoneBookItem;
        }

        public int TransBTYE2WORD_INT(byte b1, byte b2)
        {
            // Combines two bytes little-endian, with b1 low and b2 high: 0x34 and 0x12 give 0x1234
            // (4660).
            int iRet = (int)(b2 * 256 + b1);
            return iRet;
        }

        private string GetLefPhoneBookGroup(byte[] bFile, int size, ref int ReadPos)
        {
            string ret = "";
            Encoding encoding = Encoding.Default;

            byte[] temp = new byte[64];

            // A group record is 96 bytes. Its name is the 64 bytes from offset 5, decoded with
            // Encoding.Default with NUL padding removed, and the offset then moves past the whole
            // record.
            if (ReadPos < 0 || ReadPos + 5 + 64 > bFile.Length)
            {
                throw new InvalidDataException();
            }

            for (int i = 0; i < 64; i++)
            {
                temp[i] = bFile[ReadPos + 5 + i];
            }
            ret = encoding.GetString(temp);
            ret = ret.Replace("\0", "");

            ReadPos = ReadPos + 96;
            return ret;
        }
    }
}
