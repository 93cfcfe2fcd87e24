/*
 * Parses the binary diary, "anylog" and today-deco files into DiaryItem, AnyLogItem and
 * TodayDecoItems objects. Each public reader opens the file and takes dates, titles and indexes
 * from the file name. Where the result type has an OriginalSource, it keeps the whole file there
 * and rewinds to offset 0. It then hands one BinaryReader to the private part readers. A main part
 * is a 17-byte name, a 4-byte total size and 64 reserved bytes, followed by tagged parts; each
 * tagged part is a 33-byte text header, a 4-byte length and a payload. Any deco records follow,
 * each with a 17-byte name, read until the stream ends. The reader position is the only state the
 * part readers share, so they must run in file order. Errors are shown in a message box or traced,
 * and the object built so far is still returned.
 */
using System;
using System.Windows;
using System.Diagnostics;
using System.IO;
using System.Linq;
using System.Text;

namespace CalleVex.Common.Data
{
    public class DiaryFileHelper
    {
        #region Constant..        
        /// <summary>
        /// Fixed view sizes in pixels; all three pairs are 194 by 250.
        /// </summary>
        private const int DecoItemView_Width = 194;
        private const int DecoItemView_Height = 250;

        private const int ScrollView_Width = 194;
        private const int ScrollView_Height = 250;
        #region Select MyDiary Scroll ViewPoint Size Constant..
        private const int ScrollView_ViewPoint_Width = 194;
        private const int ScrollView_ViewPoint_Height = 250;
        #endregion

        #region File Format Constant ...
        /// <summary>
        /// Byte sizes of the main-part layout: the name, size and reserved fields make an 85-byte
        /// header (17 + 4 + 64), and each tagged part opens with a 37-byte header (33 + 4) before
        /// its payload.
        /// </summary>
        private const int MAIN_PART_NAME_SIZE = 17;
        private const int MAIN_PART_RESERVED = 64;
        private const int MIME_HEAD_SIZE = 33;
        private const int SIZE_HEAD_SIZE = 4;
        /// <summary>
        /// Deco record sizes: a 17-byte record name, 56 reserved bytes after the shared geometry
        /// fields, and a 257-byte fixed text field in memo records.
        /// </summary>
        private const int DECO_HEAD_SIZE = 17;        
        private const int DECO_OBJ_SIZE = 140;        
        private const int DECO_RESERVED = 56;
        private const int DECO_TEXT_SIZE = 257;        
        /// <summary>
        /// A sticker record is 106 bytes in all: the 17-byte name plus 89 bytes of fields (five
        /// ints, one flip byte, two ints, 56 reserved bytes and the closing sticker index).
        /// </summary>
        private const int STICKER_SIZE = 106;
        private const int STICKER_OBJ_SIZE = 106;
        private const int STICKER_RESERVED = 56;

        #endregion

        #endregion
        #region Public Methods..
        /// <summary>
        /// Reads a file that holds only deco memo records, with no main part in front. The file
        /// name up to its first dot must parse as a date, which is stamped on every item. Any parse
        /// or read failure is shown in a message box, and the empty collection created at the start
        /// is returned instead.
        /// </summary>
        public TodayDecoItems ReadTodayDeco(string filename, MemoryType _memoryType, DiaryPhone phoneinfo)
        {
            TodayDecoItems item = new TodayDecoItems();
            FileStream fstream = null;
            BinaryReader reader = null;
            try
            {

                fstream = System.IO.File.Open(filename, FileMode.Open);
                if (fstream == null) return item;
                FileInfo fileInfo = new FileInfo(filename);
                string[] names = fileInfo.Name.Split('.');
                // String.Format with a single argument and no placeholders returns the text
                // unchanged, so this parses names[0] directly.
                DateTime _date =  DateTime.Parse(String.Format(names[0]));
                reader = new BinaryReader(fstream);
                fstream.Position = 0;
                item = ReadDeco(reader, phoneinfo, _date);
               
            }
            catch (Exception e)
            {
                MessageBox.Show(e.ToString());
            }
            finally
            {
                if (reader != null)
                    reader.Close();
                if (fstream != null)
                    fstream.Close();
            }
            return item;
        }
        /// <summary>
        /// Reads one wish-list style record whose file name, split on ';', carries the date in
        /// field 0 and the time in field 1. Field 3 holds IDX and field 4 holds Theme, and both
        /// must parse as integers. Otherwise the exception ends the read and is shown in a message
        /// box.
        /// </summary>
        public AnyLogItem ReadAnylog(string filename, MemoryType _memoryType)
        {
            AnyLogItem item = new AnyLogItem();
            item.MemoryType = _memoryType;
            FileStream fstream = null;
            BinaryReader reader = null;
            try
            {

                fstream = System.IO.File.Open(filename, FileMode.Open);
                if (fstream == null) return item;                
                reader = new BinaryReader(fstream);
                // The whole file is kept as OriginalSource first, and then the position is reset
                // to 0 so ReadAnylogMainPart parses the same bytes from the start. A file longer
                // than int.MaxValue makes Convert.ToInt32 throw.
                item.OriginalSource = reader.ReadBytes(Convert.ToInt32(fstream.Length));
                fstream.Position = 0;
                FileInfo fileInfo = new FileInfo(filename);
                string[] names = fileInfo.Name.Split(';');
                // The time field uses '-' in place of ':'; for example 14-05-30 becomes 14:05:30
                // before it is joined to the date and parsed.
                string _timeString = String.Format("{0} {1}", names[0], names[1].Replace("-", ":"));
                item.CreateDate = DateTime.Parse(_timeString);
                item.IDX = int.Parse(names[3]);
                item.Theme = int.Parse(names[4]);
                item.FileName = fileInfo.Name;
                ReadAnylogMainPart(item, reader);
                // This step is reached only when parsing didn't throw: a record with no image part
                // gets an empty MyDiaryImage rather than null.
                if (item.Image == null)
                    item.Image = new MyDiaryImage();                
            }
            catch (Exception e)
            {
                MessageBox.Show(e.ToString());
            }
            finally
            {
                if (reader != null)
                    reader.Close();
                if (fstream != null)
                    fstream.Close();
            }
            return item;
        }
        /// <summary>
        /// Picks the Category from the 17-byte part name by case-insensitive prefix. When no prefix
        /// matches, it returns without reading further and leaves Type unchanged. Otherwise it
        /// walks the tagged parts until the byte count from the size field is used up.
        /// </summary>
        private void ReadAnylogMainPart(AnyLogItem item, BinaryReader br)
        {
            byte[] namebufs = new byte[MAIN_PART_NAME_SIZE];
            namebufs = br.ReadBytes(MAIN_PART_NAME_SIZE);
            string nameString = Encoding.Default.GetString(namebufs);
            if (nameString.ToLower().StartsWith("wanttohave"))
            {
                item.Type = Category.Wish;
            }
            else if (nameString.ToLower().StartsWith("wanttogo"))
            {
                item.Type = Category.Place;
            }
            else if (nameString.ToLower().StartsWith("wantsomething"))
            {
                item.Type = Category.Etc;
            }
            else if (nameString.ToLower().StartsWith("wantperformance"))
            {
                item.Type = Category.Performance;
            }
            else if (nameString.ToLower().StartsWith("wantbooklist"))
            {
                item.Type = Category.Book;
            }
            else if (nameString.ToLower().StartsWith("wantrestaurant"))
            {
                item.Type = Category.Restaurant;
            }
            else
                return;
            byte[] sizebufs = new byte[SIZE_HEAD_SIZE];
            sizebufs = br.ReadBytes(SIZE_HEAD_SIZE);
            int fileSize = BitConverter.ToInt32(sizebufs, 0);
            // remain counts the bytes still owed to tagged parts after the 85-byte header. For
            // example, a size field of 300 leaves 215, and a title part with a 40-byte payload
            // then takes 33 + 4 + 40 = 77, leaving 138.
            int remain = fileSize - MAIN_PART_NAME_SIZE - SIZE_HEAD_SIZE - MAIN_PART_RESERVED;
            // The 64 reserved bytes are skipped unread.
            br.ReadBytes(MAIN_PART_RESERVED);
            try
            {
                // Each pass consumes one part and subtracts its 37-byte header plus payload from
                // remain. Any exception ends the loop and is only traced; examples are a short
                // read that makes BitConverter fail, or CheckLength rejecting a length.
                while (remain > 0)
                {
                    byte[] mimebuf = null;

                    // The 33-byte header is text whose tag words decide which branch below handles
                    // the payload.
                    string MimeHeadString = Encoding.Default.GetString(br.ReadBytes(MIME_HEAD_SIZE));

                    int PartSize = BitConverter.ToInt32(br.ReadBytes(4), 0);
                    // remain is reduced before the length is checked, so the warning below also
                    // counts a part whose length was rejected.
                    remain -= MIME_HEAD_SIZE + SIZE_HEAD_SIZE + PartSize;
                    CheckLength(br, PartSize);

                    // Tags are matched by substring in this order, and the first match wins, so a
                    // header containing two tags goes to the earlier branch. Every branch reads
                    // exactly PartSize bytes, which keeps the reader aligned on the next header.
                    if (MimeHeadString.ToLower().Contains("title"))
                    {
                        // All NUL characters are removed from text payloads, so zero padding never
                        // reaches the strings.
                        item.Title = Encoding.Default.GetString(br.ReadBytes(PartSize)).Replace("\0", "");
                    }
                    else if (MimeHeadString.ToLower().Contains("memo"))
                    {
                        item.Memo = Encoding.Default.GetString(br.ReadBytes(PartSize)).Replace("\0", "");
                    }                    
                    else if (MimeHeadString.ToLower().Contains("score"))
                    {
                        // The whole payload is read, but only its first 4 bytes are converted; a
                        // payload shorter than 4 bytes throws and ends the loop.
                        item.Score = BitConverter.ToInt32(br.ReadBytes(PartSize), 0);
                    }
                    else if (MimeHeadString.ToLower().Contains("date"))
                    {
                        try
                        {
                            mimebuf = br.ReadBytes(PartSize);
                            item.DateValue = BitConverter.ToInt32(mimebuf, 0);
                            // The int is taken as eight decimal digits, four for the year, two for
                            // the month and two for the day, and rebuilt as year-month-day text.
                            // Fewer than eight digits make Substring throw.
                            item.Date = DateTime.Parse(
                                String.Format("{0}-{1}-{2}",
                                item.DateValue.ToString().Substring(0, 4),
                                item.DateValue.ToString().Substring(4, 2),
                                item.DateValue.ToString().Substring(6,2)));
                        }
                        catch (Exception e)
                        {
                            // A failure here stays local: Date becomes the zero-tick DateTime, and
                            // the loop goes on with the next part because the payload was already
                            // read.
                            item.Date = new DateTime(0);
                            Trace.WriteLine(e.Message); 
                        }
                    }
                    else if (MimeHeadString.ToLower().Contains("price"))
                    {
                        item.Price = Encoding.Default.GetString(br.ReadBytes(PartSize)).Replace("\0", "");
                    }
                    else if (MimeHeadString.ToLower().Contains("image"))
                    {
                        // After NULs are removed, the header is split on '/', and segments 1 and 2
                        // become TypeCode and TypeString. A header with fewer than two slashes
                        // throws after the payload is read, which ends the loop.
                        string[] names = MimeHeadString.Replace("\0", "").Split('/');
                        item.Image = new MyDiaryImage();                        
                        item.Image.Buffer = br.ReadBytes(PartSize);
                        item.Image.TypeCode = names[1];
                        item.Image.TypeString = names[2];

                    }
                    else if (MimeHeadString.ToLower().Contains("thumbid"))
                    {
                        item.ThumbID = BitConverter.ToInt32(br.ReadBytes(PartSize), 0);                        
                    }
                    else if (MimeHeadString.ToLower().Contains("thumbimg"))
                    {
                        // Same header layout as the image branch, stored as the thumbnail instead.
                        string[] names = MimeHeadString.Replace("\0", "").Split('/');
                        item.ThumbImage = new MyDiaryImage();                        
                        item.ThumbImage.Buffer = br.ReadBytes(PartSize);
                        item.ThumbImage.TypeCode = names[1];
                        item.ThumbImage.TypeString = names[2];
                    }
                    else if (MimeHeadString.ToLower().Contains("time"))
                    {
                        item.Time = Encoding.Default.GetString(br.ReadBytes(PartSize)).Replace("\0", "");
                    }
                    else if (MimeHeadString.ToLower().Contains("author"))
                    {
                        item.Author = Encoding.Default.GetString(br.ReadBytes(PartSize)).Replace("\0", "");
                    }
                    else if (MimeHeadString.ToLower().Contains("publish"))
                    {
                        item.Publish = Encoding.Default.GetString(br.ReadBytes(PartSize)).Replace("\0", "");
                    }
                    else if (MimeHeadString.ToLower().Contains("phone"))
                    {
                        item.Phone = Encoding.Default.GetString(br.ReadBytes(PartSize)).Replace("\0", "");
                    }
                    else if (MimeHeadString.ToLower().Contains("location"))
                    {
                        item.Location = Encoding.Default.GetString(br.ReadBytes(PartSize)).Replace("\0", "");
                    }
                    else if (MimeHeadString.ToLower().Contains("store"))
                    {
                        item.Store = Encoding.Default.GetString(br.ReadBytes(PartSize)).Replace("\0", "");
                    }
                    else if (MimeHeadString.ToLower().Contains("type"))
                    {
                        // The payload is read for the Book and Restaurant categories and skipped
                        // for any other category.
                        if (item.Type == Category.Book)
                        {
                            item.BookType = item.GetBookCategory(BitConverter.ToInt32(br.ReadBytes(PartSize), 0));
                        }
                        else if (item.Type == Category.Restaurant)
                        {
                            item.RestaurantType = item.GetRestaurantCategory(BitConverter.ToInt32(br.ReadBytes(PartSize), 0));
                        }
                        else
                        {
                            br.ReadBytes(PartSize);
                        }
                    }
                    // added content reserved.        
                    else
                    {
                        // Unknown tags are skipped by reading past their payload, which keeps the
                        // next header aligned.
                        br.ReadBytes(PartSize);
                    }
                }
            }
            catch (Exception exe)
            {
                Trace.WriteLine(exe.Message);
            }
            // remain is positive when the loop stopped early and negative when the last part ran
            // past the size field. Either case only shows a warning, and the item keeps what was
            // read.
            if (remain != 0)
            {
                MessageBox.Show("Main Part reading Warning\n" + remain + " bytes remain");
            }

        }
        /// <summary>
        /// Reads a diary file. The name, split on ';', gives the date (field 0), the time with '-'
        /// for ':' (field 1) and the title (field 2 with ".dry" removed). The main part and the
        /// deco records after it are then parsed in order from the same reader. IsMemo becomes true
        /// only when at least one memo record was read; sticker records don't set it.
        /// </summary>
        public DiaryItem ReadDIary(string filename, MemoryType _memoryType, DiaryPhone phoneinfo)
        {
            DiaryItem item = new DiaryItem();
            item.MemoryType = _memoryType;
            FileStream fstream = null;
            BinaryReader reader = null;
            try
            {

                fstream = System.IO.File.Open(filename, FileMode.Open);
                if (fstream == null) return item;
                
                reader = new BinaryReader(fstream);
                // The full file is kept as OriginalSource, and the position is rewound so the part
                // readers start at byte 0.
                item.OriginalSource = reader.ReadBytes(Convert.ToInt32(fstream.Length));
                fstream.Position = 0;
                FileInfo fileInfo = new FileInfo(filename);
                string[] names = fileInfo.Name.Split(';');
                item.Date = DateTime.Parse(String.Format("{0} {1}", names[0], names[1].Replace("-", ":")));
                // This title is provisional: a title part inside the main part overwrites it.
                item.Title = names[2].Replace(".dry", "");
                // ToString("y") gives the current culture's year-month pattern, so diaries from
                // the same month share one GroupDate.
                item.GroupDate = item.Date.ToString("y");
                item.FileName = fileInfo.Name;
                Trace.WriteLine("Read Main - File Name : " + filename);
                // Order matters: ReadDiaryDecoPart starts wherever the main-part reader stopped,
                // so deco records are found only if they directly follow the main part.
                ReadDiaryMainPart(item, reader);
                Trace.WriteLine("Read Deco - File Name : " + filename);
                ReadDiaryDecoPart(item, reader, phoneinfo);
                if (item.DecoItems.Count > 0)
                    item.IsMemo = true;


            }
            catch (Exception e)
            {
                MessageBox.Show(e.ToString());
            }
            finally
            {
                if (reader != null)
                    reader.Close();
                if (fstream != null)
                    fstream.Close();
            }
            return item;
        }
        /// <summary>
        /// Same as the overload above, except that ModelName is also stored on each StickerItem
        /// read from the deco part; memo items don't receive it.
        /// </summary>
        public DiaryItem ReadDIary(string filename, MemoryType _memoryType, DiaryPhone phoneinfo, string ModelName)
        {
            DiaryItem item = new DiaryItem();
            item.MemoryType = _memoryType;
            FileStream fstream = null;
            BinaryReader reader = null;
            try
            {

                fstream = System.IO.File.Open(filename, FileMode.Open);
                if (fstream == null) return item;

                reader = new BinaryReader(fstream);
                item.OriginalSource = reader.ReadBytes(Convert.ToInt32(fstream.Length));
                fstream.Position = 0;
                FileInfo fileInfo = new FileInfo(filename);
                string[] names = fileInfo.Name.Split(';');
                item.Date = DateTime.Parse(String.Format("{0} {1}", names[0], names[1].Replace("-", ":")));
                item.Title = names[2].Replace(".dry", "");
                item.GroupDate = item.Date.ToString("y");
                item.FileName = fileInfo.Name;
                Trace.WriteLine("Read Main - File Name : " + filename);
                ReadDiaryMainPart(item, reader);
                Trace.WriteLine("Read Deco - File Name : " + filename);
                ReadDiaryDecoPart(item, reader, phoneinfo, ModelName);
                if (item.DecoItems.Count > 0)
                    item.IsMemo = true;


            }
            catch (Exception e)
            {
                MessageBox.Show(e.ToString());
            }
            finally
            {
                if (reader != null)
                    reader.Close();
                if (fstream != null)
                    fstream.Close();
            }
            return item;
        }
        #endregion
        #region Private Methods


        /// <summary>
        /// Throws when a declared length is negative or larger than the bytes left in the stream.
        /// For example, with 1000 bytes in the stream and the position at 900, a length of 150 is
        /// rejected while 100 is accepted. BaseStream must support Length and Position.
        /// </summary>
        private static void CheckLength(BinaryReader br, int length)
        {
            if (length < 0 || length > br.BaseStream.Length - br.BaseStream.Position)
                throw new InvalidDataException("Invalid part length : " + length);
        }

        /// <summary>
        /// Reads deco records until the stream ends. A 17-byte name containing "sticker" starts an
        /// 89-byte sticker record, and one containing "memo" starts a memo record, with "sticker"
        /// tested first. Any other name reads no body, so the next 17 bytes are taken as a new
        /// name.
        /// </summary>
        private void ReadDiaryDecoPart(DiaryItem item, BinaryReader br, DiaryPhone phoneinfo, string ModelName)
        {                  
            while (true)
            {
                byte[] namebufs = new byte[DECO_HEAD_SIZE];
                namebufs = br.ReadBytes(DECO_HEAD_SIZE);
                // ReadBytes returns an empty array at the end of the stream, which is the normal
                // way out of this loop; a shorter, non-empty tail is still decoded as a name.
                if (namebufs.Length <= 0) break;
                string nameString = Encoding.Default.GetString(namebufs);
                if(nameString == null) break;
                if (nameString.Length == 0) break;
                if (nameString.ToLower().Contains("sticker"))
                {
                    int _idx, _cx, _cy, _width, _height;
                    byte _flip;
                    int _angle, _resid;              
                    // The shared fields come in a fixed order: _idx, _cx, _cy, _width, _height,
                    // the one-byte _flip, _angle and _resid. They are 29 bytes, read in the byte
                    // order BitConverter uses on this machine.
                    _idx = BitConverter.ToInt32(br.ReadBytes(sizeof(int)),0);
                    _cx = BitConverter.ToInt32(br.ReadBytes(sizeof(int)), 0);
                    _cy = BitConverter.ToInt32(br.ReadBytes(sizeof(int)), 0);
                    _width = BitConverter.ToInt32(br.ReadBytes(sizeof(int)), 0);
                    _height = BitConverter.ToInt32(br.ReadBytes(sizeof(int)), 0);
                    _flip = br.ReadByte();
                    _angle = BitConverter.ToInt32(br.ReadBytes(sizeof(int)), 0);
                    _resid = BitConverter.ToInt32(br.ReadBytes(sizeof(int)), 0);                    
                    br.ReadBytes(DECO_RESERVED);
                    // The sticker index follows the 56 reserved bytes and closes the 89-byte
                    // record.
                    int stickerindex = BitConverter.ToInt32(br.ReadBytes(4), 0);
                    
                    StickerItem ditem = new StickerItem(_cx, _cy, _width, _height, _flip, _angle, _resid, stickerindex);
                    ditem.PhoneInfo = phoneinfo;
                    ditem.ModelName = ModelName;
                    item.StickerItems.Add(ditem);

                }
                else if (nameString.ToLower().Contains("memo"))
                {
                    int _idx, _cx, _cy, _width, _height;
                    byte _flip;
                    int _angle, _resid;
                    _idx = BitConverter.ToInt32(br.ReadBytes(sizeof(int)), 0);
                    _cx = BitConverter.ToInt32(br.ReadBytes(sizeof(int)), 0);
                    _cy = BitConverter.ToInt32(br.ReadBytes(sizeof(int)), 0);
                    _width = BitConverter.ToInt32(br.ReadBytes(sizeof(int)), 0);
                    _height = BitConverter.ToInt32(br.ReadBytes(sizeof(int)), 0);
                    _flip = br.ReadByte();
                    _angle = BitConverter.ToInt32(br.ReadBytes(sizeof(int)), 0);
                    _resid = BitConverter.ToInt32(br.ReadBytes(sizeof(int)), 0);

                    // After the 56 reserved bytes come a 17-byte type name, a skipped 4-byte size
                    // field, the 4-byte font size, another skipped size field, the 257-byte text
                    // and a 17-byte colour field, 303 bytes in all. Three ints and the URI bytes
                    // follow, so a memo record spans 417 + _UriLen bytes including its name.
                    br.ReadBytes(DECO_RESERVED);
                    string typeString = Encoding.Default.GetString(br.ReadBytes(17));


                    br.ReadBytes(SIZE_HEAD_SIZE);
                    int fontSz = BitConverter.ToInt32(br.ReadBytes(4), 0);
                    br.ReadBytes(SIZE_HEAD_SIZE);
                    string _text = Encoding.Default.GetString(br.ReadBytes(DECO_TEXT_SIZE));
                    _text = _text.Trim('\0');
                    string colorString = Encoding.Default.GetString(br.ReadBytes(17));
                    // The colour field must contain a '/'. The segment after the first one, with
                    // NULs trimmed, is kept as the RGBA string. Without a slash, colorArray[1]
                    // throws; this method doesn't catch that, so it ends the whole read in the
                    // public caller.
                    string[] colorArray = colorString.Split('/');
                    string _rgbaString = colorArray[1].Trim('\0');

                    
                    int _imgType = BitConverter.ToInt32(br.ReadBytes(4), 0);
                    int _ListIdx = BitConverter.ToInt32(br.ReadBytes(4), 0);
                    int _UriLen = BitConverter.ToInt32(br.ReadBytes(4), 0);

                    // _UriLen is checked against the bytes left before the array is allocated and
                    // read, so a corrupt length raises InvalidDataException rather than a huge
                    // allocation.
                    CheckLength(br, _UriLen);
                    byte[] uriArray = new byte[_UriLen];

                    
                    uriArray = br.ReadBytes(_UriLen);



                    // The argument before uriArray is passed as null, and DecoItem.GetDecoType
                    // converts the 17-byte type name into the deco type.
                    DecoItem ditem = new DecoItem(_cx, _cy, _width, _height, _flip, _angle, _resid, fontSz,
                                                       null, uriArray, 
                                                       _rgbaString,
                                                       _imgType, 
                                                       _ListIdx, 
                                                       _UriLen,
                                                       _text, DecoItem.GetDecoType(typeString));

                    ditem.PhoneInfo = phoneinfo;

                    item.DecoItems.Add(ditem);
                }
            }
           
        }
        /// <summary>
        /// Parses the main part only when the 17-byte name compares equal to "Diary" through
        /// CompareTo; otherwise it returns at once, leaving the reader just past the name. The size
        /// field, remain count and tagged-part loop work as in ReadAnylogMainPart, with the diary's
        /// own tags. Exceptions in the loop are traced and end it, and an unbalanced count only
        /// shows a warning.
        /// </summary>
        private void ReadDiaryMainPart(DiaryItem item, BinaryReader br)
        {
            byte[] namebufs = new byte[MAIN_PART_NAME_SIZE];
            namebufs = br.ReadBytes(MAIN_PART_NAME_SIZE);
            string nameString = Encoding.Default.GetString(namebufs);            
            if (nameString.CompareTo("Diary") != 0)
                return;
            byte[] sizebufs = new byte[SIZE_HEAD_SIZE];
            sizebufs = br.ReadBytes(SIZE_HEAD_SIZE);
            int fileSize = BitConverter.ToInt32(sizebufs, 0);
            int remain = fileSize - MAIN_PART_NAME_SIZE - SIZE_HEAD_SIZE - MAIN_PART_RESERVED;
            br.ReadBytes(MAIN_PART_RESERVED);
            try
            {
                while (remain > 0)
                {

                    string MimeHeadString = Encoding.Default.GetString(br.ReadBytes(MIME_HEAD_SIZE));
                    
                    int PartSize = BitConverter.ToInt32(br.ReadBytes(4), 0);
                    remain -= MIME_HEAD_SIZE + SIZE_HEAD_SIZE + PartSize;
                    CheckLength(br, PartSize);

                    // The "diary" tag is tested first, so body text wins over any other tag in the
                    // same header.
                    if (MimeHeadString.ToLower().Contains("diary"))
                    {
                        item.Content = Encoding.Default.GetString(br.ReadBytes(PartSize)).Replace("\0", "");
                    }
                    else if (MimeHeadString.ToLower().Contains("title"))
                    {
                        item.Title = Encoding.Default.GetString(br.ReadBytes(PartSize)).Replace("\0", "");
                    }
                    else if (MimeHeadString.ToLower().Contains("date"))
                    {
                        // Only the raw int is kept here; unlike the anylog reader, no DateTime is
                        // built from it.
                        byte[] buf = br.ReadBytes(PartSize);
                         item.DateValue = BitConverter.ToInt32(buf,0);
                    }
                    else if (MimeHeadString.ToLower().Contains("colorbuf"))
                    {
                        item.ColorBuffer = Encoding.Default.GetString(br.ReadBytes(PartSize)).Replace("\0", "");
                    }
                    else if (MimeHeadString.ToLower().Contains("layout"))
                    {                        
                        item.LayOutKind = BitConverter.ToInt32(br.ReadBytes(PartSize), 0);                        
                    }
                    else if (MimeHeadString.ToLower().Contains("fonttype"))
                    {
                        item.FontType = BitConverter.ToInt32(br.ReadBytes(PartSize), 0);                        
                    }
                    else if(MimeHeadString.ToLower().Contains("fontsize"))
                    {
                        item.FontSize = BitConverter.ToInt32(br.ReadBytes(PartSize), 0);
                        // FontSize values 0, 1 and 2 map to SMALL, MIDDLE and BIG; any other value
                        // leaves FontSizeType as it was.
                        if (item.FontSize == 0)
                        {
                            item.FontSizeType = FontSizeType.SMALL;
                        }
                        else if(item.FontSize == 1){
                            item.FontSizeType = FontSizeType.MIDDLE;
                        }
                        else if(item.FontSize == 2){
                            item.FontSizeType = FontSizeType.BIG;
                        }
                    }
                    else if (MimeHeadString.ToLower().Contains("image"))
                    {
                        // Digits in the header pick the slot, tested in order: "00" fills Image1,
                        // "01" fills Image2 and "02" fills Image3. IsPhoto is set when the new
                        // image's Image property is non-null.
                        if (MimeHeadString.ToLower().Contains("00"))
                        {
                            string[] names = MimeHeadString.Replace("\0", "").Split('/');
                            item.Image1 = new MyDiaryImage();                            
                            item.Image1.Buffer = br.ReadBytes(PartSize);
                            item.Image1.TypeCode = names[1];
                            item.Image1.TypeString = names[2];
                            if (item.Image1.Image != null)
                                item.IsPhoto = true;
                        }
                        else if (MimeHeadString.ToLower().Contains("01"))
                        {
                            string[] names = MimeHeadString.Replace("\0", "").Split('/');
                            item.Image2 = new MyDiaryImage();                            
                            item.Image2.Buffer = br.ReadBytes(PartSize);
                            item.Image2.TypeCode = names[1];
                            item.Image2.TypeString = names[2];
                            if (item.Image2.Image != null)
                                item.IsPhoto = true;
                        }
                        else if (MimeHeadString.ToLower().Contains("02"))
                        {
                            string[] names = MimeHeadString.Replace("\0", "").Split('/');
                            item.Image3 = new MyDiaryImage();                            
                            item.Image3.Buffer = br.ReadBytes(PartSize);
                            item.Image3.TypeCode = names[1];
                            item.Image3.TypeString = names[2];
                            if (item.Image3.Image != null)
                                item.IsPhoto = true;
                        }
                        
                    }
                    else if (MimeHeadString.ToLower().Contains("thumbid"))
                    {
                        // Thumbnail id and image payloads are read and discarded for diaries.
                        br.ReadBytes(PartSize);

                    }
                    else if (MimeHeadString.ToLower().Contains("thumbimg"))
                    {
                        br.ReadBytes(PartSize);

                    }
                    else if (MimeHeadString.ToLower().Contains("theme"))
                    {
                        // Theme takes the first 4 bytes of the payload as an int.
                        item.Theme = BitConverter.ToInt32(br.ReadBytes(PartSize),0);
                    }
                    // added content reserved.        
                    else
                    {
                        br.ReadBytes(PartSize);
                    }
                }
            }
            catch (Exception exe)
            {
                Trace.WriteLine(exe.Message);
            }
            if (remain != 0)
            {
                MessageBox.Show("Main Part reading Warning\n" + remain + " bytes remain");
            }
            
        }

        /// <summary>
        /// Same record parsing as the ModelName overload, without setting ModelName on stickers.
        /// </summary>
        private void ReadDiaryDecoPart(DiaryItem item, BinaryReader br, DiaryPhone phoneinfo)
        {
            while (true)
            {
                byte[] namebufs = new byte[DECO_HEAD_SIZE];
                namebufs = br.ReadBytes(DECO_HEAD_SIZE);
                if (namebufs.Length <= 0) break;
                string nameString = Encoding.Default.GetString(namebufs);
                if (nameString == null) break;
                if (nameString.Length == 0) break;
                if (nameString.ToLower().Contains("sticker"))
                {
                    int _idx, _cx, _cy, _width, _height;
                    byte _flip;
                    int _angle, _resid;
                    _idx = BitConverter.ToInt32(br.ReadBytes(sizeof(int)), 0);
                    _cx = BitConverter.ToInt32(br.ReadBytes(sizeof(int)), 0);
                    _cy = BitConverter.ToInt32(br.ReadBytes(sizeof(int)), 0);
                    _width = BitConverter.ToInt32(br.ReadBytes(sizeof(int)), 0);
                    _height = BitConverter.ToInt32(br.ReadBytes(sizeof(int)), 0);
                    _flip = br.ReadByte();
                    _angle = BitConverter.ToInt32(br.ReadBytes(sizeof(int)), 0);
                    _resid = BitConverter.ToInt32(br.ReadBytes(sizeof(int)), 0);
                    br.ReadBytes(DECO_RESERVED);
                    int stickerindex = BitConverter.ToInt32(br.ReadBytes(4), 0);

                    StickerItem ditem = new StickerItem(_cx, _cy, _width, _height, _flip, _angle, _resid, stickerindex);
                    ditem.PhoneInfo = phoneinfo;                    
                    item.StickerItems.Add(ditem);

                }
                else if (nameString.ToLower().Contains("memo"))
                {
                    int _idx, _cx, _cy, _width, _height;
                    byte _flip;
                    int _angle, _resid;
                    _idx = BitConverter.ToInt32(br.ReadBytes(sizeof(int)), 0);
                    _cx = BitConverter.ToInt32(br.ReadBytes(sizeof(int)), 0);
                    _cy = BitConverter.ToInt32(br.ReadBytes(sizeof(int)), 0);
                    _width = BitConverter.ToInt32(br.ReadBytes(sizeof(int)), 0);
                    _height = BitConverter.ToInt32(br.ReadBytes(sizeof(int)), 0);
                    _flip = br.ReadByte();
                    _angle = BitConverter.ToInt32(br.ReadBytes(sizeof(int)), 0);
                    _resid = BitConverter.ToInt32(br.ReadBytes(sizeof(int)), 0);

                    br.ReadBytes(DECO_RESERVED);
                    string typeString = Encoding.Default.GetString(br.ReadBytes(17));


                    br.ReadBytes(SIZE_HEAD_SIZE);
                    int fontSz = BitConverter.ToInt32(br.ReadBytes(4), 0);
                    br.ReadBytes(SIZE_HEAD_SIZE);
                    string _text = Encoding.Default.GetString(br.ReadBytes(DECO_TEXT_SIZE));
                    _text = _text.Trim('\0');
                    string colorString = Encoding.Default.GetString(br.ReadBytes(17));
                    
                    string[] colorArray = colorString.Split('/');                    
                    string _rgbaString = colorArray[1].Trim('\0');

                    
                    int _imgType = BitConverter.ToInt32(br.ReadBytes(4), 0);
                    int _ListIdx = BitConverter.ToInt32(br.ReadBytes(4), 0);
                    int _UriLen = BitConverter.ToInt32(br.ReadBytes(4), 0);
                    CheckLength(br, _UriLen);
                    byte[] uriArray = new byte[_UriLen];
                                        
                    uriArray = br.ReadBytes(_UriLen);


                    DecoItem ditem = new DecoItem(_cx, _cy, _width, _height, _flip, _angle, _resid, fontSz,
                                                       null, uriArray,
                                                       _rgbaString,
                                                       _imgType,
                                                       _ListIdx,
                                                       _UriLen,
                                                       _text, DecoItem.GetDecoType(typeString));

                    ditem.PhoneInfo = phoneinfo;
                    item.DecoItems.Add(ditem);

                    
                }
            }
        }

        /// <summary>
        /// Reads only memo records, in the same layout as ReadDiaryDecoPart, into TodayDecoItem
        /// objects stamped with the given date. A name without "memo", such as a sticker record,
        /// has no body read, so the next 17 bytes are taken as the next name.
        /// </summary>
        private TodayDecoItems ReadDeco(BinaryReader br, DiaryPhone phoneInfo, DateTime date)
        {
            TodayDecoItems items = new TodayDecoItems();
            while (true)
            {
                byte[] namebufs = new byte[DECO_HEAD_SIZE];
                namebufs = br.ReadBytes(DECO_HEAD_SIZE);
                if (namebufs.Length <= 0) break;
                string nameString = Encoding.Default.GetString(namebufs);
                if (nameString == null) break;
                if (nameString.Length == 0) break;
                if (nameString.ToLower().Contains("memo"))
                {
                    int _idx, _cx, _cy, _width, _height;
                    byte _flip;
                    int _angle, _resid;
                    _idx = BitConverter.ToInt32(br.ReadBytes(sizeof(int)), 0);
                    _cx = BitConverter.ToInt32(br.ReadBytes(sizeof(int)), 0);
                    _cy = BitConverter.ToInt32(br.ReadBytes(sizeof(int)), 0);
                    _width = BitConverter.ToInt32(br.ReadBytes(sizeof(int)), 0);
                    _height = BitConverter.ToInt32(br.ReadBytes(sizeof(int)), 0);
                    _flip = br.ReadByte();
                    _angle = BitConverter.ToInt32(br.ReadBytes(sizeof(int)), 0);
                    _resid = BitConverter.ToInt32(br.ReadBytes(sizeof(int)), 0);

                    br.ReadBytes(DECO_RESERVED);
                    string typeString = Encoding.Default.GetString(br.ReadBytes(17));


                    br.ReadBytes(SIZE_HEAD_SIZE);
                    int fontSz = BitConverter.ToInt32(br.ReadBytes(4), 0);
                    br.ReadBytes(SIZE_HEAD_SIZE);
                    string _text = Encoding.Default.GetString(br.ReadBytes(DECO_TEXT_SIZE));
                    _text = _text.Trim('\0');
                    string colorString = Encoding.Default.GetString(br.ReadBytes(17));

                    string[] colorArray = colorString.Split('/');
                    // The segment after the first '/' in the colour field becomes the RGBA string;
                    // a field without a slash throws, and ReadTodayDeco reports it.
                    string _rgbaString = colorArray[1].Trim('\0');


                    int _imgType = BitConverter.ToInt32(br.ReadBytes(4), 0);
                    int _ListIdx = BitConverter.ToInt32(br.ReadBytes(4), 0);
                    int _UriLen = BitConverter.ToInt32(br.ReadBytes(4), 0);

                    CheckLength(br, _UriLen);
                    byte[] uriArray = new byte[_UriLen];

                    uriArray = br.ReadBytes(_UriLen);

                    // Each item gets a 1-based sequence number from the count so far, plus a label
                    // built from a fixed prefix and that number. For example, the first memo gets
                    // 1 and the third gets 3.
                    TodayDecoItem ditem = new TodayDecoItem(date, 
                                                            _cx, _cy, _width, _height, _flip, _angle, _resid, fontSz,
                                                       null, uriArray,
                                                       _rgbaString,
                                                       _imgType,
                                                       _ListIdx,
                                                       _UriLen,
                                                       _text,
                                                        DecoItem.GetDecoType(typeString),
                                                        string.Format("메모지 {0:d}", items.Count + 1),                                                        
                                                        phoneInfo,
                                                        items.Count+1
                                                        );                                                        
                    items.Add(ditem);


                }
            }
            return items;
        }
        #endregion

    }
}
