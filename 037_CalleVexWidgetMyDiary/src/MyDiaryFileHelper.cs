/*
 * Serializes diary data items into three binary file kinds: .dry diary pages, .alg wish-list
 * entries and .dco decoration sets. Each public Make*File method builds a file name from item
 * fields, asks a private Make*Byte method for the whole file image, then writes it with a
 * BinaryWriter. A .dry or .alg image is an 85-byte header from MakeHeaderBytes followed by a main
 * part of tag-length-value records from MakeMainPartBytes. Diary files also append fixed-layout
 * sticker and deco records padded by MakeDecoPartBytes. Builders log exceptions and return null,
 * and several write results back into the passed item (FileName, FullPath, DateValue, Theme, Memo,
 * Type).
 */
using System;
using CalleVex.Common.Data;
using System.Diagnostics;
using System.Collections;
using System.IO;


namespace CalleVex.Widget.MyDiary
{
    /// <summary>
    /// thunder MyDiary 파일 포멧
    /// 2줄의 헤더부와 n개의 데코,스티커 파트로 구성
    /// NEW MyDiary 파일 포멧 : 데코 17 byte 정보 추가
    /// 	"DECOPART_BG_DF", "", "DECOPART_BG_YE", "DECOPART_BG_MI", "DECOPART_BG_EG", "DECOPART_BG_GI", 
    /// 	"DECOPART_FG_BO", "DECOPART_FG_CO", "DECOPART_FG_ED", "DECOPART_FG_FO", "DECOPART_FG_GI",
    /// </summary>
    public class MyDiaryFileHelper
    {
        #region 변수들

        #region ThemeManager파일들에서 사용할 멤버들
        private const int DecoItemView_Width = 194;
        private const int DecoItemView_Height = 250;
        private const int ScrollView_Width = 194;
        private const int ScrollView_Height = 250;
        private const int ScrollView_ViewPoint_Width = 194;
        private const int ScrollView_ViewPoint_Height = 250;
        #endregion ThemeManager파일들에서 사용할 멤버들

        // Main 파트의 총길이
        private const int MAIN_PART_NAME_SIZE = 17;
        /// <summary>
        /// Width of the zero-filled reserved area that closes the file header; with the 17-byte
        /// name and 4-byte size it gives the 85-byte header (17 + 4 + 64).
        /// </summary>
        private const int MAIN_PART_RESERVED = 64;

        /// <summary>
        /// Width of the zero-padded tag field at the start of every main-part record, such as
        /// "Date/00/int"; the value length follows it.
        /// </summary>
        private const int MIME_HEAD_SIZE = 33;
        /// <summary>
        /// Width of every 4-byte length or integer field: the header's size field, each record's
        /// value length and the image width, height and size in deco records.
        /// </summary>
        private const int SIZE_HEAD_SIZE = 4;
        /// <summary>
        /// Width of the 17-byte name fields in deco and sticker records (the "MEMO" or "STICKER"
        /// tag, the kind tag and the "image/..." type), each zero-padded.
        /// </summary>
        private const int DECO_HEAD_SIZE = 17;
        private const int DECO_OBJ_SIZE = 140;
        /// <summary>
        /// Number of zero bytes reserved in the middle of each deco and sticker record, after the
        /// LCD width and height.
        /// </summary>
        private const int DECO_RESERVED = 56;
        /// <summary>
        /// Fixed byte width of a deco's text field; longer text is cut and shorter text is padded
        /// with zeros by MakeDecoPartBytes.
        /// </summary>
        private const int DECO_TEXT_SIZE = 257;
        /// <summary>
        /// Total sticker record length, which matches its layout: 17 tag + 4 size + 4×4 position
        /// and size + 1 z-order + 4 + 4 LCD size + 56 reserved + 4 id = 106.
        /// </summary>
        private const int STICKER_SIZE = 106;
        private const int STICKER_OBJ_SIZE = 106;
        private const int STICKER_RESERVED = 56;
        #endregion 변수들

        #region *.dry 파일 만들기

        #region + public string MakeDiaryFile(FENLEVEL.Common.Data.DiaryItem item, FENLEVEL.Common.Data.MemoryType memoryType, string destinationPath)
        /// <summary>
        /// [ 생성날짜 ] . [ 파일 확장자 ]
        /// [ 내용 번호 ] . [ 파일 확장자 ]
        /// 
        /// </summary>
        /// <param name="item"></param>
        /// <param name="memoryType"></param>
        /// <param name="destinationPath"></param>
        /// <returns></returns>
        public string MakeDiaryFile(CalleVex.Common.Data.DiaryItem item, CalleVex.Common.Data.MemoryType memoryType, string destinationPath)
        {
            // Stays empty unless the file is written through, so an empty return always means no
            // file name was produced.
            string fileName = string.Empty;     //	파일명 (주소록이면 파일명이 연락처가 되고, 메모리이면 파일명이 날짜가 된다.)

            string destinationFile = string.Empty;
            System.IO.FileStream fileStream = null;
            System.IO.BinaryWriter binaryWriter = null;

            string Title;
            string Hour = string.Empty;

            try
            {

                // Title only feeds the file name; the diary content itself is written from
                // item.Content inside the byte builders.
                Title = item.Title;
                Hour = "";
                // Pads the hour to two digits, so hour 7 becomes "07" and hour 14 stays "14",
                // keeping the names sortable by time.
                if (item.Date.Hour > 9)
                {
                    Hour = item.Date.Hour.ToString();
                }
                else
                {
                    Hour = "0" + item.Date.Hour.ToString();
                }

                // 제목을 표준 파일명으로 규칙화 한다.
                Title = Title.Replace("\\", "").Replace(":", "").Replace("/", "").Replace("*", "").Replace("?", "").Replace("<", "").Replace(">", "").Replace("|", "").Replace("\n", "").Replace("\"", "").Replace("\r", "").Replace("\t", "");
                // With hour 7, minute 5 and second 9, the time segment is "07-05-09", giving a
                // name of the form "yyyy-MM-dd;07-05-09;Title.dry" with semicolons as separators.
                item.FileName = string.Format("{0};{1};{2}.dry", item.Date.ToString("yyyy-MM-dd"), Hour +"-"+ item.Date.ToString("mm-ss"), Title);

                // Joins the folder and the same name with a backslash; both FileName and FullPath
                // are stored on the item before the bytes are built, so they keep these values
                // even when the method later returns empty.
                item.FullPath = string.Format(@"{0}\{1};{2};{3}.dry", destinationPath, item.Date.ToString("yyyy-MM-dd"), Hour+"-"+ item.Date.ToString("mm-ss"), Title);

                // The bytes are built before the old file is removed, so a failed build keeps it.
                byte[] diaryBuffer = MakeDiaryByte(item);
                // A null buffer means a builder logged an exception; returning here leaves any
                // existing file at this path untouched.
                if (diaryBuffer == null)
                {
                    return string.Empty;
                }

                // Removes a page saved earlier under the same date, time and title, so that page
                // is replaced rather than appended to.
                if (File.Exists(item.FullPath) == true)
                {
                    File.Delete(item.FullPath);
                }

                // File.Create throws on failure rather than returning null; the catch below turns
                // that into an empty return.
                fileStream = File.Create(item.FullPath);
                if (fileStream != null)
                {


                    // 다이어리 메모리에 쓰기 
                    binaryWriter = new System.IO.BinaryWriter(fileStream);
                    // The buffer was built and checked before the file was created.
                    binaryWriter.Write(diaryBuffer);

                    // The item's short name, not the full path, is what callers get back on
                    // success.
                    fileName = item.FileName;
                }

            }
            catch (Exception ex)
            {
                // Logs the time, a fixed source label and the exception's message and stack trace
                // through Trace; the same pattern is repeated in every catch in this class.
                System.Diagnostics.Trace.WriteLine(
                    string.Format("{0} : [{1}]-{2}",
                        DateTime.Now.ToString("yyyy-MM-dd hh:mm:ss"),
                        "MyDiaryLocalService",
                        string.Format("[{0}]:Message:{1}\r\n{0} : StacTrace:{2}",
                            "Exception",
                            ex.Message,
                            ex.StackTrace)));
                // Any failure after the file was opened also yields an empty name, so callers
                // cannot tell a partial write from no write.
                fileName = string.Empty;
            }
            finally
            {
                // Closing the writer also closes the stream it wraps; closing the stream again
                // afterwards has no further effect.
                if (binaryWriter != null) binaryWriter.Close();
                if (fileStream != null) fileStream.Close();

            }
            // Returns item.FileName on success or an empty string on any failure.
            return fileName;
        }
        #endregion + public string MakeDiaryFile(FENLEVEL.Common.Data.DiaryItem item, FENLEVEL.Common.Data.MemoryType memoryType, string destinationPath)

        #region + private byte[] MakeDiaryBuffer(FENLEVEL.Common.Data.DiaryItem item)
        /// <summary>
        /// 메인파일과, 데코파일 스티커 파일이 모여서 만나는 몸통
        /// 리턴값은 한파일에 대한 바이트 배열
        /// </summary>
        /// <param name="item"></param>
        /// <returns></returns>
        private byte[] MakeDiaryByte(DiaryItem item)
        {
            // Builds the whole .dry image as header, main part, all sticker records, then all deco
            // records; any null returned by a helper makes a following .Length throw, so the
            // method returns null instead.
            try
            {
                int size = 0;

                //======================================================================================
                //
                // 맨처음 파일헤더 17byte, 파일사이즈(?) 4byte, 예약 64byte 까지 모두 85byte를 만든다.
                //
                //======================================================================================
                byte[] mainBufferR = MakeDiaryMainPart(item);

                //--------------------
                // DECO_PART를 생성한다.
                //--------------------
                int decoSize = 0;
                // Deco records are built first but copied last, so the order in the file is
                // stickers before decos.
                ArrayList decoArray = new ArrayList();
                // Each deco record is 417 bytes plus its image size; a null record from
                // MakeDecoPart fails on temp.Length and aborts the whole diary.
                foreach (DecoItem deco in item.DecoItems)
                {
                    byte[] temp = MakeDecoPart(deco);
                    decoSize += temp.Length;
                    decoArray.Add(temp);
                }

                //-------------------------
                // STICKER_PART를 생성한다.
                //-------------------------
                int stickerSize = 0;
                ArrayList stickerArray = new ArrayList();
                // MakeStickerPart always returns a 106-byte array, so stickerSize is 106 times the
                // number of stickers.
                foreach (StickerItem sticker in item.StickerItems)
                {
                    byte[] temp = MakeStickerPart(sticker);
                    stickerSize += temp.Length;
                    stickerArray.Add(temp);
                }
                //==========================================================================================
                //
                // MainPart, DecoPart, StickerPart가 모두 완료되었으면 이것을 조립하여 파일을 완성한다.
                //
                //==========================================================================================
                size = mainBufferR.Length + (17 + 4 + 64);
                // The header's size field counts only header plus main part: a 200-byte main part
                // gives 285, while stickers and decos follow beyond that count.
                byte[] headerBufferR = MakeHeaderBytes("Diary", size);
                // Total length is header and main (size) plus every sticker and deco byte; with a
                // 200-byte main part and two stickers this is 285 + 212 = 497.
                byte[] buffer = new byte[size + stickerSize + decoSize];
                int pos = 0;

                // 헤더 복사
                Array.Copy(headerBufferR, buffer, headerBufferR.Length);
                // pos tracks the next free byte; each copy advances it by exactly the length
                // copied so the parts sit back to back.
                pos += headerBufferR.Length;

                // 메인파트 복사
                Array.Copy(mainBufferR, 0, buffer, pos, mainBufferR.Length);
                // The main part starts at offset 85, right after the fixed header.
                pos += mainBufferR.Length;


                // Stciker Part 복사				
                foreach (byte[] sticker in stickerArray)
                {
                    // Stickers are written in the order of item.StickerItems.
                    Array.Copy(sticker, 0, buffer, pos, sticker.Length);
                    pos += sticker.Length;
                }

                // Deco 파트 조립
                foreach (byte[] deco in decoArray)
                {
                    Array.Copy(deco, 0, buffer, pos, deco.Length);
                    pos += deco.Length;
                }

                // The final pos always equals buffer.Length because the buffer was sized from the
                // same arrays copied here.
                return buffer;
            }
            catch (Exception ex)
            {
                System.Diagnostics.Trace.WriteLine(
                    string.Format("{0} : [{1}]-{2}",
                        DateTime.Now.ToString("yyyy-MM-dd hh:mm:ss"),
                        "MyDiaryLocalService",
                        string.Format("[{0}]:Message:{1}\r\n{0} : StacTrace:{2}",
                            "Exception",
                            ex.Message,
                            ex.StackTrace)));

                // Callers treat null as a failed build; MakeDiaryFile then skips writing.
                return null;
            }
        }
        #endregion + private byte[] MakeDiaryBuffer(FENLEVEL.Common.Data.DiaryItem item)

        #region + private byte[] MakeDiaryMainPart(FENLEVEL.Common.Data.DiaryItem item)
        /// <summary>
        /// Builds the diary main part as a run of tag-length-value records: Date, Layout, Diary
        /// text, optional Colorbuf, FontType, FontSize and up to three Image records, sized first
        /// and then copied in that order.
        /// </summary>
        private byte[] MakeDiaryMainPart(DiaryItem item)
        {
            try
            {
                int mainSize = 0;
                // The date is stored as whole seconds from this fixed base date rather than as
                // .NET ticks.
                DateTime BaseTime = new DateTime(1980, 1, 6);
                TimeSpan Time1 = new TimeSpan(BaseTime.Ticks);
                TimeSpan Time2 = new TimeSpan(item.Date.Ticks);

                // 두 시간 거리 
                long ltimterm = Time2.Ticks - Time1.Ticks;

                // 두 시간 차이를 Time2 구조에 다시 넣는다. 
                TimeSpan timterm = new TimeSpan(ltimterm);
                // Writes the computed seconds back into item.DateValue; an item dated exactly one
                // day after the base gives 86400, and fractional seconds are dropped by the int
                // cast.
                item.DateValue = (int)timterm.TotalSeconds;

                //--------------------
                // Date MainPart 조립
                //--------------------
                byte[] dateBufferR = MakeMainPartBytes("Date/00/int", BitConverter.GetBytes(item.DateValue));
                mainSize += dateBufferR.Length;

                //----------------------
                // Layout MainPart 조립
                //----------------------
                byte[] layoutBufferR = MakeMainPartBytes("Layout/00/int", BitConverter.GetBytes(item.LayOutKind));
                mainSize += layoutBufferR.Length;

                //---------------------
                // Memo MainPart 조립
                //---------------------
                string memo = item.Content + '\0';
                // Appends a NUL terminator and encodes with the system default code page; a null
                // Content still yields the one-byte terminator, so the record is never empty.
                byte[] diaryBufferR = MakeMainPartBytes("Diary/00/text", System.Text.Encoding.Default.GetBytes(memo.ToString()));
                mainSize += diaryBufferR.Length;

                //---------------------
                // newDiary Font Color
                //---------------------
                byte[] colorBufferR = null;
                // The colour record is written only when ColorBuffer has text; otherwise no tag
                // appears in the file at all.
                if (!string.IsNullOrEmpty(item.ColorBuffer))
                {
                    string colorData = item.ColorBuffer.ToString() + '\0';
                    colorBufferR = MakeMainPartBytes("Colorbuf/00/text", System.Text.Encoding.Default.GetBytes(colorData.ToString()));
                    mainSize += colorBufferR.Length;
                }

                //--------------------------
                // newDiary Font type, Size
                //--------------------------
                byte[] fontTypeBufferR = MakeMainPartBytes("FontType/00/int", BitConverter.GetBytes(item.FontType));
                mainSize += fontTypeBufferR.Length;
                // Font type and size are always written as 4-byte integer records, 41 bytes each
                // (33 + 4 + 4).
                byte[] fontSizeBufferR = MakeMainPartBytes("FontSize/00/int", BitConverter.GetBytes(item.FontSize));
                mainSize += fontSizeBufferR.Length;

                //--------------------
                // Images MainPart 조립
                //--------------------
                byte[] image1BufferR = null;
                byte[] image2BufferR = null;
                byte[] image3BufferR = null;
                // Each image record is written only when its Buffer is set, and its tag carries
                // the image's TypeCode and TypeString instead of "00".
                if (item.Image1.Buffer != null)
                {
                    image1BufferR = MakeMainPartBytes(string.Format("Image/{0}/{1}", item.Image1.TypeCode, item.Image1.TypeString), item.Image1.Buffer);
                    mainSize += image1BufferR.Length;
                }
                if (item.Image2.Buffer != null)
                {
                    image2BufferR = MakeMainPartBytes(string.Format("Image/{0}/{1}", item.Image2.TypeCode, item.Image2.TypeString), item.Image2.Buffer);
                    mainSize += image2BufferR.Length;
                }
                if (item.Image3.Buffer != null)
                {
                    image3BufferR = MakeMainPartBytes(string.Format("Image/{0}/{1}", item.Image3.TypeCode, item.Image3.TypeString), item.Image3.Buffer);
                    mainSize += image3BufferR.Length;
                }

                //--------------------------
                // 메인파트 버퍼를 생성한다.
                //--------------------------
                byte[] bufferR = new byte[mainSize];
                // Copying follows the same order and conditions as sizing above, so pos ends at
                // exactly mainSize.
                int pos = 0;

                // 리턴 버퍼로 넘어가는 메모 파트 조립
                Array.Copy(dateBufferR, bufferR, dateBufferR.Length);
                pos += dateBufferR.Length;
                Array.Copy(layoutBufferR, 0, bufferR, pos, layoutBufferR.Length);
                pos += layoutBufferR.Length;
                Array.Copy(diaryBufferR, 0, bufferR, pos, diaryBufferR.Length);
                pos += diaryBufferR.Length;
                // Skipped when ColorBuffer was empty, matching the size calculation that also left
                // it out.
                if (colorBufferR != null)
                {
                    Array.Copy(colorBufferR, 0, bufferR, pos, colorBufferR.Length);
                    pos += colorBufferR.Length;
                }

                Array.Copy(fontTypeBufferR, 0, bufferR, pos, fontTypeBufferR.Length);
                pos += fontTypeBufferR.Length;

                Array.Copy(fontSizeBufferR, 0, bufferR, pos, fontSizeBufferR.Length);
                pos += fontSizeBufferR.Length;

                // Image records go last, in slot order 1, 2, 3, with empty slots leaving no gap.
                if (null != image1BufferR)
                {
                    Array.Copy(image1BufferR, 0, bufferR, pos, image1BufferR.Length);
                    pos += image1BufferR.Length;
                }
                if (null != image2BufferR)
                {
                    Array.Copy(image2BufferR, 0, bufferR, pos, image2BufferR.Length);
                    pos += image2BufferR.Length;
                }
                if (null != image3BufferR)
                {
                    Array.Copy(image3BufferR, 0, bufferR, pos, image3BufferR.Length);
                    pos += image3BufferR.Length;
                }

                // The returned part holds only records; the 85-byte header is added by the caller.
                return bufferR;
            }
            catch (Exception ex)
            {
                System.Diagnostics.Trace.WriteLine(
                    string.Format("{0} : [{1}]-{2}",
                        DateTime.Now.ToString("yyyy-MM-dd hh:mm:ss"),
                        "MyDiaryLocalService",
                        string.Format("[{0}]:Message:{1}\r\n{0} : StacTrace:{2}",
                            "Exception",
                            ex.Message,
                            ex.StackTrace)));

                // Null makes MakeDiaryByte fail on mainBufferR.Length and return null in turn.
                return null;
            }
        }
        /// <summary>
        /// Strips path-unsafe characters, turns newlines into spaces and cuts the text so its
        /// default-encoded byte count fits length.
        /// </summary>
        private string MakeString(string temp, int length)
        {
            // Does not strip quotes, carriage returns or tabs; the .alg caller removes those
            // afterwards.
            string tempName = temp.Replace("\\", "").Replace("/", "").Replace("*", "").Replace("?", "").Replace("<", "").Replace(">", "").Replace("|", "").Replace(":", "").Replace('\n', ' ');

            byte[] Byte = System.Text.Encoding.Default.GetBytes(tempName);
            string resultName = string.Empty;

            // When the encoded text is longer than length, only length - 1 bytes are decoded: a
            // 20-byte title with length 16 keeps its first 15 bytes.
            if (Byte.Length > length)
            {
                resultName = System.Text.Encoding.Default.GetString(Byte, 0, length - 1);
            }
            else
            {

                resultName = System.Text.Encoding.Default.GetString(Byte);
            }
            return resultName;
        }
        #endregion + private byte[] MakeDiaryMainPart(FENLEVEL.Common.Data.DiaryItem item)

        #endregion *.dry 파일 만들기

        #region *.alg 파일 만들기

        #region + public string MakeAnylogFile(FENLEVEL.Common.Data.AnyLogItem item, FENLEVEL.Common.Data.MemoryType memoryType, string destinationPath)
        /// <summary>
        /// Writes an .alg entry: adjusts the item's Theme (and Memo) for the target version, builds
        /// a file name from date, time, score, index, theme and title, creates the file and writes
        /// the bytes from MakeAnylogByte.
        /// </summary>
        public string MakeAnylogFile(CalleVex.Common.Data.AnyLogItem item, CalleVex.Common.Data.MemoryType memoryType, string destinationPath, int targetVersion)
        {
            string fileName = string.Empty;     //	파일명 (주소록이면 파일명이 연락처가 되고, 메모리이면 파일명이 날짜가 된다.)
            string destinationFile = string.Empty;
            System.IO.FileStream fileStream = null;
            System.IO.BinaryWriter binaryWriter = null;
            try
            {
                //------------버젼호환을 위해 type값을 조정한다.----------------------
                if (1 == targetVersion)
                {
                    // For version 1, the Theme number follows the category: WantToHave 0, WantToGo
                    // 1, WantSomething 2, and any other category also 2.
                    switch (item.Type)
                    {
                        case Category.WantToHave:
                            item.Theme = 0;
                            break;
                        case Category.WantToGo:
                            item.Theme = 1;
                            break;
                        case Category.WantSomething:
                            item.Theme = 2;
                            break;
                        default:
                            item.Theme = 2;
                            break;
                    }
                }
                else if (2 == targetVersion)
                {
                    // For version 2, each category has its own Theme number, except WantToGo,
                    // which shares 2 with WantSomething; unknown categories keep their current
                    // Theme.
                    switch (item.Type)
                    {
                        case Category.WantToHave:
                            item.Theme = 0;
                            break;
                        case Category.WantSomething:
                            item.Theme = 2;
                            break;
                        case Category.WantToGo:
                            item.Theme = 2;
                            // The item is changed in place, so the date text and a CRLF are put in
                            // front of the memo on every version-2 call for a WantToGo item.
                            item.Memo = item.DateString + "\r\n" + item.Memo;
                            break;
                        case Category.WantToRestaurant:
                            item.Theme = 3;
                            break;
                        case Category.WantToReadBook:
                            item.Theme = 4;
                            break;
                        case Category.WantToPerformance:
                            item.Theme = 5;
                            break;
                        // Versions other than 1 and 2 leave Theme as it was.
                        default:
                            break;
                    }
                }
                //------------------------------------------------------------------------

                // 파일 리스팅 문제
                byte[] titleByte = System.Text.Encoding.Default.GetBytes(item.Title);
                // FileName gets a shortened title only; the name actually written and returned is
                // built separately below.
                item.FileName = item.Title;

                // Drops one character at a time until the default-encoded title fits 16 bytes; an
                // 18-byte title loses characters until it is 16 bytes or less.
                while (titleByte.Length > 16)
                {
                    item.FileName = item.FileName.Remove(item.FileName.Length - 1);
                    titleByte = System.Text.Encoding.Default.GetBytes(item.FileName);
                }
                // Only backslashes and slashes are removed here, after the length cut, so FileName
                // can end up shorter than 16 bytes.
                item.FileName = item.FileName.Replace("\\", "").Replace("/", "");

                TimeSpan ts = item.CreateDate.TimeOfDay;
                string time = ts.ToString().Replace(':', '-');

                string Hour = string.Empty;
                // Pads the hour to two digits, as in the .dry names.
                if (item.CreateDate.Hour > 9)
                {
                    Hour = item.CreateDate.Hour.ToString();
                }
                else
                {
                    Hour = "0" + item.CreateDate.Hour.ToString();
                }

                //동일파일명 처리

                string temp = MakeString(item.Title, 16);
                // 제목을 표준 파일명으로 규칙화 한다.
                temp = temp.Replace("\\", "").Replace("/", "").Replace("*", "").Replace("?", "").Replace("<", "").Replace(">", "").Replace("|", "").Replace(":", "").Replace('\n', ' ').Replace("\"", "").Replace("\r", "").Replace("\t", "");
                // Score 4, IDX 7, Theme 2 and title "Cafe" give a name ending ";4;007;2;Cafe.alg";
                // IDX is always padded to three digits.
                temp = string.Format("{0};{1};{2:d};{3:d};{4};{5}.alg"
                    , item.CreateDate.ToString("yyyy-MM-dd")
                    , Hour+"-"+ item.CreateDate.ToString("mm-ss")
                    , item.Score
                    , item.IDX.ToString("000")
                    , item.Theme
                    , temp
                     );
                // Joins the folder and name with a backslash.
                string FullPath = string.Format(@"{0}\{1}", destinationPath, temp);

                // File.Create replaces an existing file of the same name, so no delete is needed
                // here.
                fileStream = File.Create(FullPath);
                if (fileStream != null)
                {
                    //파일을 write 한다.
                    binaryWriter = new BinaryWriter(fileStream);
                    byte[] buffer = null;
                    // The bytes are built after the file was created; a null buffer makes Write
                    // throw, the catch returns an empty name, and the created file stays empty.
                    buffer = MakeAnylogByte(item, targetVersion);

                    binaryWriter.Write(buffer);
                    // Returns the full .alg name including the extension, not item.FileName.
                    fileName = temp;
                }
            }
            catch (Exception ex)
            {
                System.Diagnostics.Trace.WriteLine(
                    string.Format("{0} : [{1}]-{2}",
                        DateTime.Now.ToString("yyyy-MM-dd hh:mm:ss"),
                        "MyDiaryLocalService",
                        string.Format("[{0}]:Message:{1}\r\n{0} : StacTrace:{2}",
                            "Exception",
                            ex.Message,
                            ex.StackTrace)));

                // Any exception gives an empty return, which callers read as a failed save.
                fileName = string.Empty;
            }
            finally
            {
                if (binaryWriter != null) binaryWriter.Close();
                if (fileStream != null) fileStream.Close();

            }
            // Returns the written file's name on success or an empty string on failure.
            return fileName;
        }
        #endregion + public string MakeAnylogFile(FENLEVEL.Common.Data.AnyLogItem item, FENLEVEL.Common.Data.MemoryType memoryType, string destinationPath)

        #region + private byte[] MakeAnylogByte(FENLEVEL.Common.Data.AnyLogItem item)

        /// <summary>
        /// Builds the .alg image: the main part first, then an 85-byte header whose name field is
        /// chosen from the item's category and version, then both joined into one buffer.
        /// </summary>
        private byte[] MakeAnylogByte(AnyLogItem item, int targetVersion)
        {
            try
            {
                int size = 0;
                // The main part is built before the Type rewrite below, so its type-specific
                // records use the item's original category.
                byte[] mainBufferR = MakeAnylogMainPart(item, targetVersion);

                //------------------------------------
                // 맨처음 파일헤더 17byte, 파일사이즈(?) 4byte, 예약 64byte 까지 모두 85byte를 만든다.
                //------------------------------------
                size = mainBufferR.Length + (17 + 4 + 64);
                string fileTypeString = "";
                // For version 2, WantToGo is filed under the "WantSomething" header name, and the
                // item's Type is changed to match.
                if (2 == targetVersion)
                {
                    switch (item.Type)
                    {
                        case Category.WantToHave:
                            fileTypeString = "WantToHave";
                            break;
                        case Category.WantToReadBook:
                            fileTypeString = "WantBookList";
                            break;
                        case Category.WantToRestaurant:
                            fileTypeString = "WantRestaurant";
                            break;
                        case Category.WantSomething:
                        case Category.WantToGo:
                            fileTypeString = "WantSomething";
                            // This rewrite stays on the caller's item after the method returns.
                            item.Type = Category.WantSomething;
                            break;
                        case Category.WantToPerformance:
                            fileTypeString = "WantPerformance";
                            break;
                    }
                }
                else
                {
                    // Outside version 2, only three categories have header names; any other
                    // category leaves the name empty, so the name field is all zeros.
                    switch (item.Type)
                    {
                        case Category.WantToHave:
                            fileTypeString = "WantToHave";
                            break;
                        case Category.WantToGo:
                            fileTypeString = "WantToGo";
                            break;
                        case Category.WantSomething:
                            fileTypeString = "WantSomething";
                            item.Type = Category.WantSomething;
                            break;
                    } //Category.WantToRestaurant, Category.WantToReadBook, Category.WantToPerformance 은 아이템 없음.
                }
                // The size field is the whole file length here, because .alg files carry nothing
                // after the main part.
                byte[] headerBufferR = MakeHeaderBytes(fileTypeString, size);

                //------------------------------------
                // Make File Buffer.
                //------------------------------------
                byte[] buffer = new byte[size];
                // Header at offset 0 and the main part at 85; together they fill the buffer
                // exactly.
                int pos = 0;
                Array.Copy(headerBufferR, buffer, headerBufferR.Length);
                pos += headerBufferR.Length;
                Array.Copy(mainBufferR, 0, buffer, pos, mainBufferR.Length);
                pos += mainBufferR.Length;

                // Returns null only through the catch, for example when the main part came back
                // null.
                return buffer;
            }
            catch (Exception ex)
            {
                System.Diagnostics.Trace.WriteLine(
                    string.Format("{0} : [{1}]-{2}",
                        DateTime.Now.ToString("yyyy-MM-dd hh:mm:ss"),
                        "MyDiaryLocalService",
                        string.Format("[{0}]:Message:{1}\r\n{0} : StacTrace:{2}",
                            "Exception",
                            ex.Message,
                            ex.StackTrace)));

                return null;
            }
        }
        #endregion + private byte[] MakeAnylogByte(FENLEVEL.Common.Data.AnyLogItem item)

        #region + private byte[] MakeMainPart(FENLEVEL.Common.Data.AnyLogItem item)
        /// <summary>
        /// Builds the .alg main part: Title, Memo, optional Image, ThumbID, Score, optional
        /// ThumbIMG, category-specific records and an optional Theme, sized first and then copied.
        /// </summary>
        private byte[] MakeAnylogMainPart(AnyLogItem item, int targetVersion)
        {
            try
            {
                int mainSize;
                mainSize = 0;

                string tempTitle = item.Title.ToString();
                // A terminator is added only to a non-empty title, so an empty title gives a
                // 37-byte record with no value bytes.
                if (item.Title.ToString().Length > 0)
                {
                    tempTitle = tempTitle + '\0';
                }

                byte[] titleBufferR = null;
                byte[] memoBufferR = null;
                byte[] imageBufferR = null;
                byte[] imageIdBufferR = null;
                byte[] scoreBufferR = null;
                byte[] imageBufferViewR = null;
                byte[] locationBufferR = null;
                byte[] phoneBufferR = null;
                byte[] priceBufferR = null;
                byte[] storeBufferR = null;
                byte[] restaurantTypeBufferR = null;
                byte[] writerBufferR = null;
                byte[] timeBufferR = null;
                byte[] publisherBufferR = null;
                byte[] dateBufferR = null;
                byte[] themeBufferR = null;

                //--------------------------
                // TITLE, MEMO 파트 조립
                //--------------------------
                titleBufferR = MakeMainPartBytes("Title/00/text", System.Text.Encoding.Default.GetBytes(tempTitle));
                // mainSize collects the length of every record that will be copied below; each
                // later field adds to it under the same condition used for copying.
                mainSize += titleBufferR.Length;

                string tempMemo = item.Memo;

                // Same rule as the title: an empty memo is written with a zero-length value.
                if (item.Memo.Length > 0)
                {
                    tempMemo = tempMemo + '\0';
                }

                memoBufferR = MakeMainPartBytes("Memo/00/text", System.Text.Encoding.Default.GetBytes(tempMemo));
                mainSize += memoBufferR.Length;

                //--------------------------
                // 일반/주소록 Item 공통의 이미지 파트
                //--------------------------
                if (item.Image.Buffer != null)
                {
                    // The main image record is optional and tagged with its TypeCode and
                    // TypeString.
                    imageBufferR = MakeMainPartBytes(string.Format("Image/{0}/{1}", item.Image.TypeCode, item.Image.TypeString), item.Image.Buffer);
                    mainSize += imageBufferR.Length;
                }

                //--------------------------
                // 일반/주소록 Item 공통의 이미지 ID 파트
                //--------------------------					
                imageIdBufferR = MakeMainPartBytes("ThumbID/00/int", BitConverter.GetBytes(item.ThumbID));
                // ThumbID and Score are always written, 41 bytes each.
                mainSize += imageIdBufferR.Length;

                //--------------------------
                // 별점 파트
                //--------------------------
                scoreBufferR = MakeMainPartBytes("Score/00/int", BitConverter.GetBytes(item.Score));
                mainSize += scoreBufferR.Length;

                //----------------------------------
                // 뷰할때 이미지 표시 파트 조립
                //  (원본 이미지에서 조정된 사이즈로 복사본을 만들어 파일에 보관하여 사용)
                //------------------------------------
                if (item.ThumbImage != null && item.ThumbImage.Buffer != null)
                {
                    // The thumbnail record needs both a ThumbImage object and its Buffer; its tag
                    // uses "00" with the thumbnail's TypeString.
                    imageBufferViewR = MakeMainPartBytes(string.Format("ThumbIMG/00/{0}", item.ThumbImage.TypeString), item.ThumbImage.Buffer);
                    mainSize += imageBufferViewR.Length;
                }
                //------------------------------------
                //  가지고 싶은 것 조립
                //------------------------------------
                if (item.Type == Category.WantToHave)
                {
                    // For WantToHave, a price is written only when it is non-empty.
                    if (!string.IsNullOrEmpty(item.Price))
                    {
                        string tempPrice = (string)item.Price;
                        tempPrice = tempPrice + '\0';
                        priceBufferR = MakeMainPartBytes("Price/00/text", System.Text.Encoding.Default.GetBytes(tempPrice));
                        mainSize += priceBufferR.Length;
                    }

                    string tempStore = (string)item.Store;
                    // The store is written only for items with Version 2 and a non-null Store; the
                    // copy step checks the same two conditions.
                    if ((item.Store != null) && (item.Version == 2))
                    {
                        tempStore = tempStore + '\0';
                        storeBufferR = MakeMainPartBytes("Store/00/text", System.Text.Encoding.Default.GetBytes(tempStore));
                        mainSize += storeBufferR.Length;
                    }
                }
                //------------------------------------
                // 맛집 조립
                //------------------------------------
                else if (item.Type == Category.WantToRestaurant)
                {
                    // Restaurants write their type number under the generic "Type/00/int" tag.
                    restaurantTypeBufferR = MakeMainPartBytes("Type/00/int", BitConverter.GetBytes(item.RestaurantTypeInt));
                    mainSize += restaurantTypeBufferR.Length;
                    string tempLocation = item.Location;
                    if (item.Location != null)
                    {
                        tempLocation = tempLocation + '\0';
                    }
                    // The location is written only when it is non-null; an empty location still
                    // gives a one-byte terminator value.
                    if (item.Location != null)
                    {
                        locationBufferR = MakeMainPartBytes("Location/00/text", System.Text.Encoding.Default.GetBytes(tempLocation));
                        mainSize += locationBufferR.Length;
                    }

                    if (item.Phone != null)
                    {
                        string tempPhone = (string)item.Phone;
                        tempPhone = tempPhone + '\0';
                        phoneBufferR = MakeMainPartBytes("Phone/00/text", System.Text.Encoding.Default.GetBytes(tempPhone));
                        mainSize += phoneBufferR.Length;
                    }
                }
                //------------------------------------
                // 읽어야할 책 조립
                //------------------------------------
                else if (item.Type == Category.WantToReadBook)
                {
                    // Books reuse the same variable and "Type" tag, but the value comes from
                    // BookTypeInt.
                    restaurantTypeBufferR = MakeMainPartBytes("Type/00/int", BitConverter.GetBytes(item.BookTypeInt));
                    mainSize += restaurantTypeBufferR.Length;
                    string tempWriter = item.Author;
                    if (item.Author != null)
                    {
                        tempWriter = tempWriter + '\0';
                        writerBufferR = MakeMainPartBytes("Author/00/text", System.Text.Encoding.Default.GetBytes(tempWriter));
                        mainSize += writerBufferR.Length;
                    }

                    string tempPublisher = item.Publish;
                    if (item.Publish != null)
                    {
                        tempPublisher = tempPublisher + '\0';
                        publisherBufferR = MakeMainPartBytes("Publish/00/text", System.Text.Encoding.Default.GetBytes(tempPublisher));
                        mainSize += publisherBufferR.Length;
                    }
                }
                //------------------------------------
                // 보고싶은 공연 조립
                //------------------------------------
                else if (item.Type == Category.WantToPerformance)
                {
                    // Performances always carry a Date record from item.DateValue.
                    dateBufferR = MakeMainPartBytes("Date/00/int", BitConverter.GetBytes(item.DateValue));
                    mainSize += dateBufferR.Length;
                    string tempTime = item.Time + '\0';
                    // tempTime is built before the null check, but the record is only made when
                    // Time is non-null.
                    if (item.Time != null)
                    {
                        timeBufferR = MakeMainPartBytes("Time/00/text", System.Text.Encoding.Default.GetBytes(tempTime));
                        mainSize += timeBufferR.Length;
                    }
                    //------------------------------------
                    // 가격
                    //------------------------------------
                    if (!item.Price.Equals(""))
                    {
                        // The performance price is written for any Price other than "".
                        string tempPrice = item.Price;
                        tempPrice = tempPrice + '\0';
                        priceBufferR = MakeMainPartBytes("Price/00/text", System.Text.Encoding.Default.GetBytes(tempPrice));
                        mainSize += priceBufferR.Length;
                    }
                    //------------------------------------
                    // 장소
                    //------------------------------------
                    if (!string.IsNullOrEmpty(item.Location))
                    {
                        // Performance locations are skipped when null or empty, unlike restaurant
                        // locations, which are skipped only when null.
                        string tempLocation = item.Location + '\0';
                        locationBufferR = MakeMainPartBytes("Location/00/text", System.Text.Encoding.Default.GetBytes(tempLocation));
                        mainSize += locationBufferR.Length;
                    }
                }

                // A Theme of -1 or below is left out, so callers can suppress the record with a
                // negative value.
                if (item.Theme > -1)
                {
                    //------------------------------------
                    //  당시 테마 정보
                    //------------------------------------
                    themeBufferR = MakeMainPartBytes("Theme/00/int", BitConverter.GetBytes(item.Theme));
                    mainSize += themeBufferR.Length;
                }

                byte[] bufferR = new byte[mainSize];
                // Every copy below has a matching size step above, so pos ends at mainSize; a new
                // field must be added in both places under the same condition.
                int pos = 0;
                if (titleBufferR != null)
                {
                    pos += CopyArray(titleBufferR, 0, ref bufferR, pos, titleBufferR.Length);
                }
                if (memoBufferR != null)
                {
                    pos += CopyArray(memoBufferR, 0, ref bufferR, pos, memoBufferR.Length);
                }
                if (imageBufferR != null)
                {
                    pos += CopyArray(imageBufferR, 0, ref bufferR, pos, imageBufferR.Length);
                }
                if (imageIdBufferR != null)
                {
                    pos += CopyArray(imageIdBufferR, 0, ref bufferR, pos, imageIdBufferR.Length); 
                }
                if (scoreBufferR != null)
                {
                    pos += CopyArray(scoreBufferR, 0, ref bufferR, pos, scoreBufferR.Length);
                }
                if (imageBufferViewR != null)
                {
                    pos += CopyArray(imageBufferViewR, 0, ref bufferR, pos, imageBufferViewR.Length);
                }
                // Category records follow the shared ones; the per-branch copy order, not the
                // build order, sets their order in the file.
                if (item.Type == Category.WantToHave)
                {
                    if (priceBufferR != null)
                    {
                        pos += CopyArray(priceBufferR, 0, ref bufferR, pos, priceBufferR.Length);
                    }
                    if ((storeBufferR != null) && (item.Version == 2))
                    {
                        pos += CopyArray(storeBufferR, 0, ref bufferR, pos, storeBufferR.Length);
                    }
                }
                else if (item.Type == Category.WantToRestaurant)
                {
                    if (restaurantTypeBufferR != null)
                    {
                        pos += CopyArray(restaurantTypeBufferR, 0, ref bufferR, pos, restaurantTypeBufferR.Length);
                    }
                    if (locationBufferR != null)
                    {
                        pos += CopyArray(locationBufferR, 0, ref bufferR, pos, locationBufferR.Length);
                    }
                    if (phoneBufferR != null)
                    {
                        pos += CopyArray(phoneBufferR, 0, ref bufferR, pos, phoneBufferR.Length);
                    }
                }
                else if (item.Type == Category.WantToReadBook)
                {
                    if (restaurantTypeBufferR != null)
                    {
                        pos += CopyArray(restaurantTypeBufferR, 0, ref bufferR, pos, restaurantTypeBufferR.Length);
                    }
                    if (writerBufferR != null)
                    {
                        pos += CopyArray(writerBufferR, 0, ref bufferR, pos, writerBufferR.Length);
                    }
                    if (publisherBufferR != null)
                    {
                        pos += CopyArray(publisherBufferR, 0, ref bufferR, pos, publisherBufferR.Length);
                    }
                }
                else if (item.Type == Category.WantToPerformance)
                {
                    // For performances the file order is Date, Time, Location, Price, although
                    // Price was built before Location.
                    if (dateBufferR != null)
                    {
                        pos += CopyArray(dateBufferR, 0, ref bufferR, pos, dateBufferR.Length);
                    }
                    if (timeBufferR != null)
                    {
                        pos += CopyArray(timeBufferR, 0, ref bufferR, pos, timeBufferR.Length);
                    }
                    if (locationBufferR != null)
                    {
                        pos += CopyArray(locationBufferR, 0, ref bufferR, pos, locationBufferR.Length);
                    }
                    if (priceBufferR != null)
                    {
                        pos += CopyArray(priceBufferR, 0, ref bufferR, pos, priceBufferR.Length);
                    }
                }
                // The Theme record, when present, is always the last record of the main part.
                if (themeBufferR != null)
                {
                    pos += CopyArray(themeBufferR, 0, ref bufferR, pos, themeBufferR.Length);
                }

                // Returns only the records; MakeAnylogByte puts the header in front.
                return bufferR;
            }
            catch (Exception ex)
            {
                System.Diagnostics.Trace.WriteLine(
                    string.Format("{0} : [{1}]-{2}",
                        DateTime.Now.ToString("yyyy-MM-dd hh:mm:ss"),
                        "MyDiaryLocalService",
                        string.Format("[{0}]:Message:{1}\r\n{0} : StacTrace:{2}",
                            "Exception",
                            ex.Message,
                            ex.StackTrace)));
                return null;
            }
        }
        #endregion + private byte[] MakeMainPart(FENLEVEL.Common.Data.AnyLogItem item)
        #endregion *.alg 파일 만들기

        #region + private int CopyArray(byte[] srcArr, long srcIdx, ref byte[] desArr, long desIdx, long length)
        /// <summary>
        /// Returns the copied length so callers can write pos += CopyArray(...) to advance past the
        /// copied bytes.
        /// </summary>
        private int CopyArray(byte[] srcArr, long srcIdx, ref byte[] destArr, long destIdx, long length)
        {
            Array.Copy(srcArr, 0, destArr, destIdx, length);
            return (int)length;            
        }
        #endregion + private int CopyArray(byte[] srcArr, long srcIdx, ref byte[] desArr, long desIdx, long length)

        #region + private byte[] MakeHeaderBytes(string name, int size)
        /// <summary>
        /// 파일 헤더부 만들기 : 파일명 17byte, 메모리 크기 4byte, 예약필드 64byte
        /// </summary>
        /// <param name="name">MyDiary 서브 타입명</param>
        /// <param name="size">파일 크기</param>
        /// <returns></returns>
        private byte[] MakeHeaderBytes(string name, int size)
        {
            // Returns an 85-byte header: the name at offset 0 zero-padded to 17 bytes, the int
            // size at offset 17, and 64 zero bytes from offset 21.
            try
            {
                byte[] returnBufferR = null;
                byte[] nameBufferR = new byte[MAIN_PART_NAME_SIZE];
                byte[] sizeBufferR = new byte[SIZE_HEAD_SIZE];
                byte[] memoryBufferR = new byte[MAIN_PART_RESERVED];

                //-----------------
                // 파일헤더부 조립
                //-----------------
                // 1. 파일명 17byte
                nameBufferR = System.Text.Encoding.Default.GetBytes(name);
                // 2. 파일크기 4byte
                sizeBufferR = BitConverter.GetBytes(size);
                // 3. 예약 필드 64byte

                //-----------
                // 완도 결합
                //-----------
                returnBufferR = new byte[17 + 4 + 64];
                // For "Diary" the name takes 5 bytes and offsets 5–16 stay zero.
                int pos = 0;
                System.Array.Copy(nameBufferR, returnBufferR, nameBufferR.Length);
                // Advances by the fixed field width, not by the name's length, so the size field
                // always lands at offset 17.
                pos += MAIN_PART_NAME_SIZE;
                System.Array.Copy(sizeBufferR, 0, returnBufferR, pos, sizeBufferR.Length);
                pos += SIZE_HEAD_SIZE;
                // The reserved area is a fresh zero array, so bytes 21–84 are always zero.
                System.Array.Copy(memoryBufferR, 0, returnBufferR, pos, memoryBufferR.Length);
                return returnBufferR;
            }
            catch (Exception ex)
            {
                System.Diagnostics.Trace.WriteLine(
                    string.Format("{0} : [{1}]-{2}",
                        DateTime.Now.ToString("yyyy-MM-dd hh:mm:ss"),
                        "MyDiaryLocalService",
                        string.Format("[{0}]:Message:{1}\r\n{0} : StacTrace:{2}",
                            "Exception",
                            ex.Message,
                            ex.StackTrace)));
                return null;
            }
        }
        #endregion + private byte[] MakeHeaderBytes(string name, int size)

        #region + private byte[] MakeMainPartBytes(string mime, byte[] value)
        /// <summary>
        /// 파일 메인 파트 만들기 : 메타정보(MIME) 33byte, 값의 크기 4byte, 값
        /// </summary>
        /// <param name="mime"></param>
        /// <param name="value"></param>
        /// <returns></returns>
        private byte[] MakeMainPartBytes(string mime, byte[] value)
        {
            // Builds one main-part record: the tag zero-padded to 33 bytes, the value length as a
            // 4-byte integer at offset 33, then the value bytes from offset 37.
            try
            {
                byte[] returnBufferR = null;
                byte[] mimeBufferR = new byte[MIME_HEAD_SIZE];
                byte[] vsizeBufferR = new byte[SIZE_HEAD_SIZE];
                byte[] valueBufferR = null;

                //-----------------------------
                // 메모리메인파트 버퍼를 생성한다.
                //-----------------------------
                valueBufferR = value;

                // 1. mime 정보 33byte
                mimeBufferR = System.Text.Encoding.Default.GetBytes(mime);
                // 2. 값의 크기 4byte
                vsizeBufferR = BitConverter.GetBytes(value.Length);
                // 3. 값

                //------------
                // 완도 결합
                //------------
                returnBufferR = new byte[33 + 4 + valueBufferR.Length];
                // A 4-byte integer value gives 33 + 4 + 4 = 41 bytes; a text "abc" plus terminator
                // gives 33 + 4 + 4 = 41 as well.
                int pos = 0;
                System.Array.Copy(mimeBufferR, returnBufferR, mimeBufferR.Length);
                // The length field sits at offset 33 whatever the tag's actual length.
                pos += MIME_HEAD_SIZE;
                System.Array.Copy(vsizeBufferR, 0, returnBufferR, pos, vsizeBufferR.Length);
                pos += SIZE_HEAD_SIZE;
                // Value bytes are copied whole; the length field tells a reader where the next
                // record begins.
                System.Array.Copy(valueBufferR, 0, returnBufferR, pos, valueBufferR.Length);
                return returnBufferR;
            }
            catch (Exception ex)
            {
                System.Diagnostics.Trace.WriteLine(
                    string.Format("{0} : [{1}]-{2}",
                        DateTime.Now.ToString("yyyy-MM-dd hh:mm:ss"),
                        "MyDiaryLocalService",
                        string.Format("[{0}]:Message:{1}\r\n{0} : StacTrace:{2}",
                            "Exception",
                            ex.Message,
                            ex.StackTrace)));
                // Null here makes the caller's .Length call throw, so the whole build fails.
                return null;
            }
        }
        #endregion + private byte[] MakeMainPartBytes(string mime, byte[] value)

        #region + private byte[] MakeStickerPart(FENLEVEL.Common.Data.StickerItem item)
        /// <summary>
        /// 스티커 파트 조립
        /// </summary>
        /// <param name="item"></param>
        /// <returns></returns>
        private byte[] MakeStickerPart(StickerItem item)
        {
            // Builds a fixed 106-byte sticker record: "STICKER" tag, size 106, X and Y at 21 and
            // 25, width and height at 29 and 33, z-order byte at 37, LCD width and height at 38
            // and 42, 56 zero bytes, then the sticker id at 102.
            int position = 0;
            byte[] buffer = new byte[STICKER_SIZE];

            try
            {
                // The tag is zero-padded to 17 bytes.
                byte[] decoHeadR = MakeDecoPartBytes(DECO_HEAD_SIZE, System.Text.Encoding.Default.GetBytes("STICKER"));
                // Every sticker records the constant 106 as its own length, whatever its contents.
                byte[] decoBufferR = MakeDecoPartBytes(SIZE_HEAD_SIZE, BitConverter.GetBytes(STICKER_SIZE));
                // Each numeric field is cut or padded to exactly 4 bytes by MakeDecoPartBytes.
                byte[] decoX = MakeDecoPartBytes(4, BitConverter.GetBytes(item.X));
                byte[] decoY = MakeDecoPartBytes(4, BitConverter.GetBytes(item.Y));
                byte[] decoWidth = MakeDecoPartBytes(4, BitConverter.GetBytes(item.Width));
                byte[] decoHeight = MakeDecoPartBytes(4, BitConverter.GetBytes(item.Height));
                byte[] decoZOrder = new byte[1];
                // Z-order takes a single byte taken straight from item.ZOrder.
                decoZOrder[0] = item.ZOrder;
                byte[] decoLCDWidth = MakeDecoPartBytes(4, BitConverter.GetBytes(item.LCDWidth));
                byte[] decoLCDHeight = MakeDecoPartBytes(4, BitConverter.GetBytes(item.LCDHeight));
                // Reserved bytes are a fresh array and therefore all zero.
                byte[] decoReserved = new byte[DECO_RESERVED];
                // The id fills the last four bytes, 102–105.
                byte[] stickerID = MakeDecoPartBytes(4, BitConverter.GetBytes(item.StickerID));

                System.Array.Copy(decoHeadR, buffer, decoHeadR.Length);
                position += DECO_HEAD_SIZE;
                System.Array.Copy(decoBufferR, 0, buffer, position, decoBufferR.Length);
                position += SIZE_HEAD_SIZE;
                System.Array.Copy(decoX, 0, buffer, position, decoX.Length);
                position += 4;
                System.Array.Copy(decoY, 0, buffer, position, decoY.Length);
                position += 4;
                System.Array.Copy(decoWidth, 0, buffer, position, decoWidth.Length);
                position += 4;
                System.Array.Copy(decoHeight, 0, buffer, position, decoHeight.Length);
                position += 4;
                System.Array.Copy(decoZOrder, 0, buffer, position, decoZOrder.Length);
                position += 1;
                System.Array.Copy(decoLCDWidth, 0, buffer, position, decoLCDWidth.Length);
                position += 4;
                System.Array.Copy(decoLCDHeight, 0, buffer, position, decoLCDHeight.Length);
                position += 4;
                System.Array.Copy(decoReserved, 0, buffer, position, decoReserved.Length);
                position += DECO_RESERVED;
                System.Array.Copy(stickerID, 0, buffer, position, stickerID.Length);
            }
            catch (Exception ex)
            {
                // On an exception the partly filled buffer is still returned, so the record keeps
                // its 106-byte length.
                Trace.WriteLine(ex.Message + ex.StackTrace);
            }

            // Always 106 bytes long, which MakeDiaryByte relies on when sizing.
            return buffer;
        }
        #endregion + private byte[] MakeStickerPart(FENLEVEL.Common.Data.StickerItem item)

        #region *.dco 파일 만들기

        #region + public bool MakeTodayDecoFile(FENLEVEL.Common.Data.TodayDecoItems items, FENLEVEL.Common.Data.MemoryType type, string localPath)
        /// <summary>
        /// Writes all decos of one day to a .dco file as back-to-back deco records with no file
        /// header, replacing any earlier file for that day, and returns true once the write
        /// finishes.
        /// </summary>
        public bool MakeTodayDecoFile(TodayDecoItems items, MemoryType type, string localPath)
        {
            // The name comes from the first item's short date with slashes turned into dashes, so
            // it follows the current culture's date format; an empty collection makes items[0]
            // throw out of the method.
            string fileName = items[0].Date.ToShortDateString().Replace('/', '-') + ".dco";
            string fullname = localPath + "\\" + fileName;

            // Deleting first means a day's file always holds just this call's decos.
            if (File.Exists(fullname) == true)
            {
                File.Delete(fullname);
            }


            System.IO.FileStream fileStream = null;
            System.IO.BinaryWriter binaryWriter = null;
            byte[] buffer = null;
            int bufferSize = 0;

            // The file is created before any record is built, so it exists even if every record
            // fails.
            fileStream = File.Create(fullname);
            ArrayList decoPart = new ArrayList();
            // Each item is turned into a 417-plus-image-size record by MakeDecoPart.
            foreach (TodayDecoItem deco in items)
            {
                try
                {
                    byte[] decoBuffer = MakeDecoPart(deco);
                    bufferSize = bufferSize + decoBuffer.Length;
                    decoPart.Add(decoBuffer);

                    if (fileStream == null)
                    {
                        return false;
                    }
                }
                catch (Exception ex)
                {
                    // A failing item, including a null record from MakeDecoPart, is logged and
                    // skipped; the remaining items are still written.
                    System.Diagnostics.Trace.Write(ex.ToString());
                }
            }

            // Sized from the records that succeeded, so skipped items leave no gap.
            buffer = new byte[bufferSize];
            int position = 0;
            foreach (byte[] bufferTemp in decoPart)
            {
                // Records keep the order of the items in the collection.
                System.Array.Copy(bufferTemp, 0, buffer, position, bufferTemp.Length);
                position += bufferTemp.Length;
            }


            if (fileStream != null)
            {
                //파일을 write 한다.
                binaryWriter = new System.IO.BinaryWriter(fileStream);
                // Only the deco records are written; unlike .dry and .alg files there is no
                // 85-byte header.
                binaryWriter.Write(buffer);
            }

            if (binaryWriter != null) binaryWriter.Close();
            if (fileStream != null) fileStream.Close();

            // Exceptions outside the per-item try propagate to the caller instead of giving false.
            return true;
        }
        #endregion + public bool MakeTodayDecoFile(FENLEVEL.Common.Data.TodayDecoItems items, FENLEVEL.Common.Data.MemoryType type, string localPath)

        #region + private byte[] MakeDecoPart(FENLEVEL.Common.Data.DecoItem item)
        /// <summary>
        /// Builds one deco record of 417 + ImageSize bytes: the same 102-byte lead as a sticker, a
        /// kind tag, angle, colour, text size and 257-byte text, image type, width, height and
        /// size, then the image bytes.
        /// </summary>
        private byte[] MakeDecoPart(DecoItem item)
        {
            try
            {
                int position = 0;
                byte[] buffer = null;
                byte[] decoHeaderR = null;

                byte[] decoHeadR = MakeDecoPartBytes(DECO_HEAD_SIZE, System.Text.Encoding.Default.GetBytes("MEMO"));
                // The size field holds the full record length, 417 + ImageSize, so a reader can
                // skip to the next record.
                byte[] decoBufferR = MakeDecoPartBytes(SIZE_HEAD_SIZE, BitConverter.GetBytes(417 + item.ImageSize));
                byte[] decoX = MakeDecoPartBytes(4, BitConverter.GetBytes(item.X));
                byte[] decoY = MakeDecoPartBytes(4, BitConverter.GetBytes(item.Y));
                byte[] decoWidth = MakeDecoPartBytes(4, BitConverter.GetBytes(item.Width));
                byte[] decoHeight = MakeDecoPartBytes(4, BitConverter.GetBytes(item.Height));
                byte[] decoZOrder = new byte[1];
                decoZOrder[0] = item.ZOrder;
                byte[] decoLCDWidth = MakeDecoPartBytes(4, BitConverter.GetBytes(item.LCDWidth));
                byte[] decoLCDHeight = MakeDecoPartBytes(4, BitConverter.GetBytes(item.LCDHeight));
                byte[] decoReserved = new byte[DECO_RESERVED];
                byte[] decoType = null;
                // Only Memo, Image and Picture kinds have a tag; any other kind leaves decoType
                // null, the copy below throws and the method returns null.
                if (item.decoKind == DecoType.Memo)
                {
                    decoType = MakeDecoPartBytes(DECO_HEAD_SIZE, System.Text.Encoding.Default.GetBytes("TEXT"));
                }
                else if (item.decoKind == DecoType.Image)
                {
                    decoType = MakeDecoPartBytes(DECO_HEAD_SIZE, System.Text.Encoding.Default.GetBytes("IMAGE"));
                }
                else if (item.decoKind == DecoType.Picture)
                {
                    decoType = MakeDecoPartBytes(DECO_HEAD_SIZE, System.Text.Encoding.Default.GetBytes("PICTURE"));
                }
                byte[] decoAngle = MakeDecoPartBytes(4, BitConverter.GetBytes(item.RotationAngle));
                byte[] decoColor = MakeDecoPartBytes(4, BitConverter.GetBytes(item.Color));
                // The text length field always says 257, the fixed width of the text field, not
                // the text's real length.
                byte[] decoTextSizeR = MakeDecoPartBytes(4, BitConverter.GetBytes(DECO_TEXT_SIZE));
                // Text longer than 257 bytes is cut to 257; shorter text is padded with zeros.
                byte[] decoTextR = MakeDecoPartBytes(DECO_TEXT_SIZE, System.Text.Encoding.Default.GetBytes(item.Text));

                // The image type is stored as "image/" plus ImageType in a 17-byte field.
                byte[] decoImageType = MakeDecoPartBytes(DECO_HEAD_SIZE, System.Text.Encoding.Default.GetBytes(string.Format("image/{0}", item.ImageType)));
                byte[] decoImageWidth = MakeDecoPartBytes(SIZE_HEAD_SIZE, BitConverter.GetBytes(item.ImageWidth));
                byte[] decoImageHeight = MakeDecoPartBytes(SIZE_HEAD_SIZE, BitConverter.GetBytes(item.ImageHeight));
                byte[] decoImageBufferSizeR = MakeDecoPartBytes(SIZE_HEAD_SIZE, BitConverter.GetBytes(item.ImageSize));
                // A null ImageBuffer makes MakeDecoPartBytes return null; a buffer shorter than
                // ImageSize is zero-padded up to ImageSize.
                byte[] decoImageBufferR = MakeDecoPartBytes(item.ImageSize, item.ImageBuffer);

                // 417 is the sum of the fixed fields: 102 lead bytes + 17 kind + 4 angle + 4
                // colour + 4 text size + 257 text + 17 image type + 12 for width, height and size;
                // with ImageSize 1000 the record is 1417 bytes.
                int decoHeaderSize = 417 + item.ImageSize;
                decoHeaderR = new byte[decoHeaderSize];

                System.Array.Copy(decoHeadR, decoHeaderR, decoHeadR.Length);
                position += DECO_HEAD_SIZE;
                System.Array.Copy(decoBufferR, 0, decoHeaderR, position, decoBufferR.Length);
                position += SIZE_HEAD_SIZE;
                System.Array.Copy(decoX, 0, decoHeaderR, position, decoX.Length);
                position += 4;
                System.Array.Copy(decoY, 0, decoHeaderR, position, decoY.Length);
                position += 4;
                System.Array.Copy(decoWidth, 0, decoHeaderR, position, decoWidth.Length);
                position += 4;
                System.Array.Copy(decoHeight, 0, decoHeaderR, position, decoHeight.Length);
                position += 4;
                System.Array.Copy(decoZOrder, 0, decoHeaderR, position, decoZOrder.Length);
                position += 1;
                System.Array.Copy(decoLCDWidth, 0, decoHeaderR, position, decoLCDWidth.Length);
                position += 4;
                System.Array.Copy(decoLCDHeight, 0, decoHeaderR, position, decoLCDHeight.Length);
                position += 4;
                System.Array.Copy(decoReserved, 0, decoHeaderR, position, decoReserved.Length);
                position += DECO_RESERVED;
                // The kind tag starts at offset 102, where sticker records hold their id.
                System.Array.Copy(decoType, 0, decoHeaderR, position, decoType.Length);
                position += DECO_HEAD_SIZE;
                System.Array.Copy(decoAngle, 0, decoHeaderR, position, decoAngle.Length);
                position += 4;
                System.Array.Copy(decoColor, 0, decoHeaderR, position, decoColor.Length);
                position += 4;
                System.Array.Copy(decoTextSizeR, 0, decoHeaderR, position, decoTextSizeR.Length);
                position += 4;
                // The text field occupies offsets 131–387.
                System.Array.Copy(decoTextR, 0, decoHeaderR, position, decoTextR.Length);
                position += DECO_TEXT_SIZE;
                System.Array.Copy(decoImageType, 0, decoHeaderR, position, decoImageType.Length);
                position += DECO_HEAD_SIZE;
                System.Array.Copy(decoImageWidth, 0, decoHeaderR, position, decoImageWidth.Length);
                position += 4;
                System.Array.Copy(decoImageHeight, 0, decoHeaderR, position, decoImageHeight.Length);
                position += 4;
                System.Array.Copy(decoImageBufferSizeR, 0, decoHeaderR, position, decoImageBufferSizeR.Length);
                position += 4;
                // When the image bytes are missing, the last ImageSize bytes of the record stay
                // zero.
                if (decoImageBufferR != null)
                {
                    System.Array.Copy(decoImageBufferR, 0, decoHeaderR, position, decoImageBufferR.Length);
                    position += decoImageBufferR.Length;
                }
                // Returns the assembled record; MakeDiaryByte and MakeTodayDecoFile join these one
                // after another.
                return decoHeaderR;

            }
            catch (Exception ex)
            {
                System.Diagnostics.Trace.WriteLine(
                    string.Format("{0} : [{1}]-{2}",
                        DateTime.Now.ToString("yyyy-MM-dd hh:mm:ss"),
                        "MyDiaryLocalService",
                        string.Format("[{0}]:Message:{1}\r\n{0} : StacTrace:{2}",
                            "Exception",
                            ex.Message,
                            ex.StackTrace)));

                // Null makes MakeDiaryByte abort the diary, while MakeTodayDecoFile only skips
                // that item.
                return null;
            }
        }

        #endregion + private byte[] MakeDecoPart(FENLEVEL.Common.Data.DecoItem item)

        #region + private byte[] MakeDecoPartBytes(int size, byte[] value)
        /// <summary>
        /// 지정한 배열크기와 값 중 작은 크기만큼의 배열을 생성하여 리턴
        /// </summary>
        /// <param name="size"></param>
        /// <param name="value"></param>
        /// <returns></returns>
        private byte[] MakeDecoPartBytes(int size, byte[] value)
        {
            // Produces an array of exactly size bytes holding the start of value: longer values
            // are cut and shorter ones are padded with zeros.
            try
            {
                byte[] returnBufferR = new byte[size];

                // With size 17 and "TEXT", 4 bytes are copied and 13 zeros follow; a 300-byte text
                // with size 257 keeps its first 257 bytes.
                System.Array.Copy(value, returnBufferR, Math.Min(size, value.Length));

                return returnBufferR;
            }
            catch (Exception ex)
            {
                System.Diagnostics.Trace.WriteLine(
                    string.Format("{0} : [{1}]-{2}",
                        DateTime.Now.ToString("yyyy-MM-dd hh:mm:ss"),
                        "MyDiaryLocalService",
                        string.Format("[{0}]:Message:{1}\r\n{0} : StacTrace:{2}",
                            "Exception",
                            ex.Message,
                            ex.StackTrace)));

                // A null value or a negative size ends here with null.
                return null;
            }
        }
        #endregion + private byte[] MakeDecoPartBytes(int size, byte[] value)

        #endregion *.dco 파일 만들기

    }
}
