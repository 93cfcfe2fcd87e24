/*
 * Builds PhoneBookData (groups, members and group-member matches) from phonebook files on disk.
 * The NPF path hands the work to PhonebookDBHandler, which opens the file as a database and reads
 * the three lists. The LEF path reads the whole file into a byte array and walks fixed-size binary
 * blocks. GetPhoneBookGroup and GetPhoneBookItem each advance a shared read offset by their block
 * size. In that path, AllocateNewRecordID assigns record IDs, and each member's group name is
 * linked back to a group ID through a GroupMacthItem. Each public loader reports failure by
 * returning null rather than throwing.
 */
namespace CalleVex.Common.Util
{
	using System;
	using System.Data;
	using System.IO;
	using System.Text;
	using System.Data.OleDb;
	using System.Diagnostics;
	using CalleVex.Common.Data;
	using CalleVex.Common.Interfaces;
	using CalleVex.Common.Interfaces.DeviceDataService;
    using CalleVex.Services.DeviceDataServiceImpl;

	public class PhonebookFileLoader
	{
		/// <summary>
		/// Photo-type marker used by both loaders. NPF members that carry it get their photo filled
		/// in by the database handler. LEF members get it only when their photo path exists on
		/// disk.
		/// </summary>
		private string _defaultImageType = "IMAGE_PHOTO";
        
         /// <summary>
    /// csv파일에서 데이타를 가지고 온다.
    /// </summary>
    /// <param name="filePath"></param>
    /// <returns></returns>


        public PhoneBookData LoadCSVFormat(string filePath)
        {

            return (null);

        }
		
        /// <summary>
        /// npg파일에서 데이타를 가지고온다.
        /// </summary>
        /// <param name="filePath"></param>
        /// <returns></returns>
        public PhoneBookData LoadNpfFileFormat(string filePath)
        {
            if (!File.Exists(filePath))
                return  null;

            PhoneBookData phonebookdat = new PhoneBookData();

            try
            {
				PhonebookDBHandler mdbh = new PhonebookDBHandler();

				if (!mdbh.OpenMDBFormat(filePath))
				{
					return null;
				}

				PhoneBookGroupItems groupItems = new PhoneBookGroupItems();
				PhonebookItems phonebookItems = new PhonebookItems();
				GroupMatchItems matchItems = new GroupMatchItems();

				// Groups are read first, then matches, then members. The || operator
				// short-circuits, so the first failing read skips the rest, and the database is
				// closed before null is returned.
				if (!mdbh.readGroupData(ref groupItems) ||
					!mdbh.readMatchData(ref matchItems) ||
					!mdbh.readMemberData(ref phonebookItems))
				{
					mdbh.CloseDB();
					return null;
				}

				// Only members tagged with the default image type get their photo loaded by the
				// handler, which returns a replacement item. Every other member has its thumbnail
				// path cleared.
				for (int i = 0; i < phonebookItems.Count; i++)
				{
					if (phonebookItems[i].Photo_Type == _defaultImageType)
						phonebookItems[i] = mdbh.UpdataPhonebookItemPhoto(phonebookItems[i]);
					else
						phonebookItems[i].ThumbNailPath = null;
				}

                mdbh.CloseDB();

				phonebookdat.groupList = groupItems;
				phonebookdat.dataList = phonebookItems;
				phonebookdat.matchList = matchItems;
			}
			catch
			{
				// Any exception, including one thrown by the handler, becomes a null result.
				return null;
			}

            return phonebookdat;
        }
    
        /// <summary>
        /// 교체 루틴에서 사용되는 형식의 파일로부터 레코드를 읽어들인다.
        /// </summary>
        /// <param name="filePath"></param>
        public PhoneBookData LoadLefFileForamt(string filePath)
        {
			PhoneBookData phonebookdat = new PhoneBookData();

            try
            {

                Encoding enc = Encoding.UTF8;
                byte[] tmpBuf = new byte[1024];
                byte[] temByte;

                // The whole file is read into memory, and every later offset indexes this buffer.
                // A file too short for the counts it declares throws IndexOutOfRangeException,
                // which the outer catch turns into null.
                FileStream fs = new FileStream(filePath, FileMode.Open, FileAccess.Read );
                int RdSize =(int) fs.Length;
                tmpBuf = new byte[RdSize ];

                fs.Read(tmpBuf, 0, RdSize);
                fs.Close();

                //연락처
                temByte = new byte[2];
                temByte[0] = tmpBuf[28];
                temByte[1] = tmpBuf[29];

                string msg = enc.GetString(temByte);

                // Little-endian word at offsets 28 and 29; it sets how many member records the
                // loop below reads.
                int PhonebookNum = TransBTYE2WORD_INT(temByte[0], temByte[1]);

                //발신통화
                temByte[0] = tmpBuf[48];
                temByte[1] = tmpBuf[49];

                int ReceivebookNum = TransBTYE2WORD_INT(temByte[0], temByte[1]);

                // Group blocks start at offset 124 and are 96 bytes each. Fifty are read in all
                // (this one plus the 49 in the loop), so member records begin at 124 + 50 × 96 =
                // 4924.
                int ReadPos = 124;
                //그룹데이타
                string str = GetPhoneBookGroup(tmpBuf, 12, ref ReadPos);

                PhoneBookGroupItems Grouplist = new PhoneBookGroupItems();
                PhoneBookGroupItem Group = new PhoneBookGroupItem();

                // The first block's name is discarded. A default group heads the list instead, and
                // it gets ID 1 because a null list makes AllocateNewRecordID return 1.
                Group.GroupName = PhoneBookGroupItem.DefaultGroupName;
				Group.RecordID = AllocateNewRecordID(false, null, null);

                Grouplist.Add(Group);

                int indx = 0;

                for (int i = 0; i < 49; i++)
                {
                    str = GetPhoneBookGroup(tmpBuf, 12, ref ReadPos);

                    // Empty names and names already in the list are skipped, so each group name
                    // appears once. New groups take the lowest free ID: 2, 3 and so on.
                    if (str.Length > 0)
                    {
                        if (!SearchGroupItem(Grouplist, str, ref indx))
                        {
                            PhoneBookGroupItem g1 = new PhoneBookGroupItem();
                            g1.GroupName = str;
							g1.RecordID = AllocateNewRecordID(false, Grouplist, null);
                            Grouplist.Add(g1);
                        }
                    }
                }

                //연락처
                PhonebookItems PBlist = new PhonebookItems();
                GroupMatchItems Matchlist = new GroupMatchItems();

                PhonebookItem temp;
            
                for( int i = 0; i < PhonebookNum; i++)
                {
                    PhonebookItem p1 = GetPhoneBookItem(tmpBuf, 12, ref ReadPos);

                    if (p1 != null)
                    {
                        temp = new PhonebookItem();
                        temp = (PhonebookItem)p1.Clone();

						// IDs come from PBlist, which holds only the members added so far, so they
						// run 1, 2, 3 in file order.
						temp.RecordID = AllocateNewRecordID(true, null, PBlist);

                        if (temp.GroupName.Length > 0)
                        {
                            GroupMacthItem match = new GroupMacthItem();
                            match.PB_ID = temp.RecordID;

                            // The first group with an equal name supplies GROUP_ID. If no group
                            // name matches, the match is still added with GROUP_ID left unset.
                            foreach (PhoneBookGroupItem item in Grouplist)
                            {
                                PhoneBookGroupItem gitem = item;

                                if (gitem.GroupName == temp.GroupName)
                                {
                                    match.GROUP_ID = gitem.RecordID;
                                    break;
                                }
                            }

                            Matchlist.Add(match);
                        }

                        PBlist.Add(temp);
                    }
                }

                phonebookdat.groupList = Grouplist;
				phonebookdat.dataList = PBlist;
				phonebookdat.matchList = Matchlist;
            }
            catch
            {
                return null;
            }

			return phonebookdat;
        }
        
        /// <summary>
        /// 교체 루틴에서 사용되는 LEF 형식의 파일로부터 아이템을 읽어들인다.
        /// </summary>
        /// <param name="bFile"></param>
        /// <param name="size"></param>
        /// <param name="ReadPos"></param>
        /// <returns></returns>
        private PhonebookItem GetPhoneBookItem(byte[] bFile, int size, ref int ReadPos)
        {
            // Field offsets relative to ReadPos are as follows. Photo path at +6 (65 bytes) and
            // voice flag at +73. Five phone slots of 36 bytes start at +74. Name at +254 (17
            // bytes), email at +271 (65), memo at +336 (89). Anniversary marker at +425, date at
            // +426 (9 bytes), address at +435 (33) and group at +474 (64).
            PhonebookItem outdata = new PhonebookItem();
            byte[] tmpBytes;
            // Text fields are decoded with Encoding.Default and stripped of NUL padding, so the
            // resulting strings depend on the machine's default encoding.
            Encoding enc = Encoding.Default;
            tmpBytes = new byte[33];
            int j = 0;
            int i = 0;

            int ipos = ReadPos + 6;//ID가 최대 33자 + 1 + 5자

            string temp="";

            //사진 경로
			tmpBytes = new byte[65];

			for (j = 0; j < 65; j++)
			{
				tmpBytes[j] = bFile[ipos];
				ipos++;
			}
		
			temp = enc.GetString(tmpBytes);
			temp = temp.Replace("\0", "");

			// An empty path leaves the photo fields untouched. A path that does not exist on disk
			// marks the item as having no photo.
			if (temp.Length > 0)
			{
				if (File.Exists(temp))
				{
					outdata.Photo_Type = this._defaultImageType;
					outdata.ThumbNailPath = temp;
				}
				else
				{
					outdata.Photo_Type = "NONE";
					outdata.ThumbNailPath = null;
				}
			}

			ipos += 2;//성과 이름을 입력할 때 선택하는 변수 이군요

			if (bFile[ipos] == 0)
				outdata.VoiceRecognition = false;
			else
				outdata.VoiceRecognition = true;

			ipos++;//음성인식

			//전화번고
			//05-01 QACT1-015-46208
			// 연락처순 정렬 시 전화번호의 첫 자리수가 2가 아니면 자동저장 될 확률을 높여서 나온 버그인 것 같다.
			// PhonebookItem의 Phone_Source에  저장할 때 public으로만 가능하게 해두어서 여기서 뽑아 올 때 몇번째 전화번호 타입인지 모른다.
			//  처음 읽어들이는 전화번호인지 유무를 알아내서, 처음일 때만 번호백에 있는 전화번호로 자동설정 해주는 방식으로 변경
			tmpBytes = new byte[33];
			// Each slot is 33 number bytes plus 3 trailing bytes. Non-digit bytes become NUL and
			// are dropped, so "010-1234" yields "0101234".
			for ( j = 0; j < 5; j++)
			{	
				for (i = 0; i < 33;i++)
				{
					if (bFile[ipos] >= '0' && bFile[ipos] <= '9')
						tmpBytes[i] = bFile[ipos];
					else
						tmpBytes[i] = 0;
					ipos++;
				}

				temp = enc.GetString(tmpBytes);
				temp = temp.Replace("\0", "");

				if (temp.Length > 0)
				{
					outdata.TelNum[j].TelNum = temp;

                                      // KeyNumber takes the first non-empty number, and only while
                                      // it is still empty.
                                      if (outdata.KeyNumber == "")
                                      {
                                          outdata.KeyNumber = temp;
                                      }

					ipos++;

					// The shortcut is the little-endian word after one separator byte; values of
					// 1000 or more are ignored.
					int value = TransBTYE2WORD_INT(bFile[ipos], bFile[ipos + 1]); //자료형 처리 v

					if (value < 1000)
						outdata.TelNum[j].TelShortCut = value;

					ipos += 2;
				}
				else
					ipos += 3;
			}
		
			//이름
			tmpBytes = new byte[17];

			for (j = 0; j < 17;j++)
			{
				tmpBytes[j] = bFile[ipos];
				ipos++;
			}
		
			temp = enc.GetString(tmpBytes);
			temp = temp.Replace("\0", "");

			if (temp.Length > 0)
			{
				outdata.FirstName = temp;
			}

			tmpBytes = new byte[65];
			//이메일
			for (j = 0; j < 65;j++)
			{
				tmpBytes[j] = bFile[ipos];
				ipos++;
			}

			temp = enc.GetString(tmpBytes);
			temp = temp.Replace("\0", "");

			if (temp.Length > 0)
			{
				outdata.Email[0].Value = temp;
				outdata.KeyEmail = temp;
			}

			tmpBytes = new byte[89];

			//메모
			for (j = 0; j < 89; j++)
			{
				tmpBytes[j] = bFile[ipos];
				ipos++;
			}

			temp = enc.GetString(tmpBytes);
			temp = temp.Replace("\0", "");

			if (temp.Length > 0)
			{
				outdata.Memo = temp;
			}

			if (bFile[ipos] == '+')
			{
				outdata.AnniversaryType = 1;
			}
			else
			{
				outdata.AnniversaryType = 0;
			}

			ipos ++;

			tmpBytes = new byte[9];

			for (j = 0;j < 9;j++)
			{
				tmpBytes[j] = bFile[ipos];
				ipos++;
			}

			temp = enc.GetString(tmpBytes);
			temp = temp.Replace("\0", "");

			if (temp.Length > 0)
			{
				// The first eight characters are read as YYYYMMDD and reshaped to YYYY-MM-DD for
				// parsing. A shorter value makes Substring throw outside the inner try, and the
				// caller's catch then returns null for the whole file.
				string strDate = temp.Substring(0, 4) + "-" + temp.Substring(4, 2) + "-" + temp.Substring(6, 2);
                try
                {
                    outdata.Anniversary = DateTime.Parse(strDate);
                }
                catch
                {
                    // An unparseable date is only traced, and Anniversary keeps its default.
                    Trace.WriteLine("[PhonebookWidget]Lef중에 유효하지 않은 날짜 값이 있습니다");
                }
			}

            tmpBytes = new byte[33];
            
			for (j = 0; j < 33;j++)
			{
				tmpBytes[j] = bFile[ipos];
				ipos++;
			}
			
			temp = enc.GetString(tmpBytes);
			temp = temp.Replace("\0", "");

			if (temp.Length > 0)
			{
                outdata.Address[0].AddrExt = temp;
			}

			ipos ++;//speeddial을 위한 노트 인식
			
			tmpBytes = new byte[64];

			ipos += 5;//스팻 딜을 위한 노트 인식

			for (j = 0;j < 64; j++)
			{
				tmpBytes[j] = bFile[ipos];
				ipos++;
			}

			temp = enc.GetString(tmpBytes);
			temp = temp.Replace("\0", "");

			if (temp.Length > 0)
			{
				outdata.GroupName = temp;
			}

			// The cursor moves by the fixed record size of 721, however far ipos got, which keeps
			// later records aligned.
			ReadPos = ReadPos + 721;

			return outdata;
        }  


        /// <summary>
        /// 교체 루틴에서 사용되는 형식의 파일로 부터 그룹을 읽어들인다
        /// </summary>
        /// <param name="bFile"></param>
        /// <param name="size"></param>
        /// <param name="ReadPos"></param>
        /// <returns></returns>
        private string GetPhoneBookGroup(byte[] bFile, int size, ref int ReadPos)
        {
            string name = "";
            Encoding enc = Encoding.Default;
            byte[] nameBytes = new byte[64];

            // The name fills 64 bytes starting 5 bytes into the 96-byte block; the rest of the
            // block is skipped.
            for (int i = 0; i < 64; i++)
                nameBytes[i] = bFile[ReadPos + 5 + i];

            name = enc.GetString(nameBytes);
            name = name.Replace("\0", "");

            ReadPos = ReadPos + 96;
            return name;
        }

        /// <summary>
        /// byte[2]을 int형으로 변경한 값
        /// </summary>
        /// <param name="b1"></param>
        /// <param name="b2"></param>
        /// <returns></returns>
        public int TransBTYE2WORD_INT(byte b1, byte b2)
        {
            // Little-endian: b1 is the low byte, so (0x34, 0x12) gives 0x12 × 256 + 0x34 = 4660.
            int draw = b2 * 256 + b1;

            return draw;
        }


        /// <summary>
        /// 문서에서 Record들을 추가 할때 있는 Index를 피해서 추가 하도록 한다.
        /// 새로운 번호리스트 에서만 쓴다.
        /// (이그룹함수만 사용해서는 딱히 할게 없고 최초 파일 호출 시 필요함)
        /// </summary>
        /// <param name="listtype">false이면 Group list, true면 Member List</param>
        /// <param name="groupList">Grouplist</param>
        /// <param name="members">Memberlist</param>
        private int AllocateNewRecordID(bool listtype, PhoneBookGroupItems groupList, PhonebookItems members)
        {
            // Returns the smallest positive ID not used in the chosen list. With IDs 1, 2 and 4 it
            // returns 3, and a null or empty list gives 1. Each candidate rescans the whole list.
            int id = 1;

            bool find = false;

            if (listtype)//Member List
            {
                if (members == null)
                    return id;

                while (true)
                {
                    foreach (PhonebookItem item in members)
                    {
                        if (item.RecordID == id)
                        {
                            find = true;
                        }
                    }

                    if (!find)
                    {
                        break;
                    }

                    find = false;
                    id++;
                }
            }
            else//Group List
            {
                if (groupList == null)
                    return id;

                while (true)
                {
                    foreach (PhoneBookGroupItem item in groupList)
                    {
                        if (item.RecordID == id)
                        {
                            find = true;
                        }
                    }

                    if (!find)
                    {
                        break;
                    }

                    find = false;
                    id++;
                }
            }

            return id;
        }


        /// <summary>
        /// 그룹명 찾기
        /// </summary>
        /// <param name="grouplist">그룹 리스트</param>
        /// <param name="groupName">찾는 그룹명</param>
        /// <param name="indx">찾은 그룹명의 인덱스</param>
        /// <returns></returns>
        private bool SearchGroupItem(PhoneBookGroupItems grouplist, string groupName, ref int indx)
        {
            // indx receives -1 when the name is absent.
            if ((indx = grouplist.GetIndexByName(groupName)) != -1)
                return true;
            else
                return false;
        }

    }
}
