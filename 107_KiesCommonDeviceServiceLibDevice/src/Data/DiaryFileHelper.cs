/*
 * Parses binary diary, wish-list and day-decoration files into DiaryItem, AnyLogItem and
 * TodayDecoItems objects. Each public Read method opens the file and takes its date, title or
 * index values from the file name split on ';' or '.'. The diary readers then run the main-part
 * reader and the deco-part reader on one BinaryReader, so deco parsing starts exactly where the
 * main part stopped. The wish-list reader reads only a main part, and the day-decoration reader
 * reads only deco blocks. Main parts are sequences of named, size-prefixed fields counted down
 * against a declared total, and deco parts are 17-byte-tagged blocks read until the stream ends.
 * The public methods catch errors, report them in a message box and the log, and return whatever
 * was filled in before the failure.
 */
using System;
using System.Linq;
using System.Text;
using System.IO;
using System.Windows;
using Kies.Common.Util;

namespace Kies.Common.DeviceServiceLib.DeviceDataService.Data
{
    public class DiaryFileHelper
    {
        /// <summary>
        /// Width in bytes of the category name that opens a main part. The name is decoded with
        /// Encoding.Default, so it can carry trailing NUL characters.
        /// </summary>
        const int MAIN_PART_NAME_SIZE = 17;
        /// <summary>
        /// Number of bytes skipped after the main-part size field. These bytes are also counted in
        /// that size.
        /// </summary>
        const int MAIN_PART_RESERVED = 64;

        /// <summary>
        /// Width of the name header in front of each main-part field. Decoded text is matched
        /// case-insensitively by substring.
        /// </summary>
        const int MIME_HEAD_SIZE = 33;
        /// <summary>
        /// Width of every length or integer field. Each is read with BitConverter.ToInt32, so it
        /// uses the machine's byte order.
        /// </summary>
        const int SIZE_HEAD_SIZE = 4;

        const int DECO_HEAD_SIZE = 17;
        const int DECO_OBJ_SIZE = 140;
        const int DECO_RESERVED = 56;
        /// <summary>
        /// Fixed width of the memo text inside a deco memo block. The full width is always
        /// consumed, whatever the actual text length is.
        /// </summary>
        const int DECO_TEXT_SIZE = 257;


        const int STICKER_SIZE = 106;
        const int STICKER_OBJ_SIZE = 106;
        const int STICKER_RESERVED = 56;

        /// <summary>
        /// Rejects a block length before it is read: a negative size always throws, and on a
        /// seekable stream a size longer than the bytes left also throws. For example, with Length
        /// 1000 and Position 900, a size of 150 exceeds the 100 bytes left and throws
        /// InvalidDataException. Non-seekable streams are checked only for the negative case.
        /// </summary>
        private static void CheckBlockSize(BinaryReader br, int size)
        {
            Stream stream = br.BaseStream;
            if (size < 0 || (stream.CanSeek && size > stream.Length - stream.Position))
            {
                throw new InvalidDataException("Block size out of range: " + size);
            }
        }

        /// <summary>
        /// Builds the day-decoration list for one file. The TodayDecoItems starts empty and is
        /// replaced only if ReadDeco completes, so any failure returns an empty list.
        /// </summary>
        public TodayDecoItems ReadTodayDeco(string filename, MemoryType _memoryType, DiaryPhone phoneinfo)
        {
            TodayDecoItems item = new TodayDecoItems();
            FileStream infile = null;
            BinaryReader br = null;
            try
            {
                infile = File.Open(filename, FileMode.Open, FileAccess.Read);
                if (infile == null)
                    return item;
                FileInfo finfo = new FileInfo(filename);
                // The part of the file name before the first '.' must parse as a DateTime. That
                // value is stamped on every TodayDecoItem created by ReadDeco.
                string[] info = finfo.Name.Split('.');
                DateTime date=DateTime.Parse(string.Format(info[0].ToString()));
                br = new System.IO.BinaryReader(infile);
                infile.Position = 0;
                // Every block read by ReadDeco is taken from the start of the file; this file has
                // no main part in front.
                item = ReadDeco(br, phoneinfo, date);
            }
            catch (Exception e)
            {
                // Parse failures end here: the exception is shown and logged, and the method still
                // returns a value rather than rethrowing.
                MessageBox.Show(e.ToString());
                OBRARENLogger.Log(string.Format("[MyDairy] {0}", e.ToString()));
                OBRARENLogger.Log(string.Format("[MyDairy] {0}", e.Message));
                OBRARENLogger.Log(string.Format("[MyDairy] {0}", e.Source));
                OBRARENLogger.Log(string.Format("[MyDairy] {0}", e.InnerException));
            }
            finally
            {

                if (br != null)
                {
                    br.Close();
                }
                if (infile != null)
                {
                    infile.Close();
                }
            }
            return item;
        }
        /// <summary>
        /// Reads a wish-list style record: the whole file is kept as OriginalSource, header values
        /// come from the file name, and the fields come from the main part. MemoryType is set
        /// first, so it survives any later failure.
        /// </summary>
        public AnyLogItem ReadAnylog(string filename, MemoryType _memoryType)
        {
            AnyLogItem item = new AnyLogItem();
            item.MemoryType = _memoryType;
            FileStream infile = null;
            BinaryReader br = null;
            try
            {
                infile = File.Open(filename, FileMode.Open, FileAccess.Read);
                if (infile == null)
                    return item;
                br = new BinaryReader(infile);
                // Copies the entire file into OriginalSource. Convert.ToInt32 throws
                // OverflowException for files longer than int.MaxValue bytes, and the catch below
                // handles it.
                item.OriginalSource = br.ReadBytes(Convert.ToInt32(infile.Length));
                // Rewinds after the full-file copy so ReadAnylogMainPart starts at byte 0; without
                // this it would read past the end and get empty arrays.
                infile.Position = 0;

                FileInfo finfo = new FileInfo(filename);
                // The name needs at least five ';' parts: 0 is the date, 1 is the time with '-' in
                // place of ':', 3 is IDX and 4 is Theme. A shorter name throws
                // IndexOutOfRangeException after CreateDate may already be set.
                string[] info = finfo.Name.Split(';');
                string date = string.Format("{0} {1}",info[0],info[1].Replace("-",":"));
                item.CreateDate = DateTime.Parse(date);
                item.IDX = int.Parse(info[3]);
                item.Theme = int.Parse(info[4]);
               
                ReadAnylogMainPart(item, br);
                // Guarantees a non-null Image whenever the main part finished without an
                // exception, including when the category was unknown or no image field was
                // present.
                if (item.Image == null)
                {
                    item.Image = new MyDiaryImage();
                }
            }
            catch (Exception e)
            {
                MessageBox.Show(e.ToString());
                OBRARENLogger.Log(string.Format("[MyDairy] {0}", e.ToString()));
                OBRARENLogger.Log(string.Format("[MyDairy] {0}", e.Message));
                OBRARENLogger.Log(string.Format("[MyDairy] {0}", e.Source));
                OBRARENLogger.Log(string.Format("[MyDairy] {0}", e.InnerException));
            }
            finally
            {
                if (br != null)
                {
                    br.Close();
                }
                if (infile != null)
                {
                    infile.Close();
                }
            }

            return item;
        }
        /// <summary>
        /// Decodes a wish-list main part into item. The category prefix selects item.Type, then
        /// named fields are read one at a time until the declared size is used up. An unrecognised
        /// category returns at once, leaving Type unset and the reader just past the 17-byte name.
        /// </summary>
        void ReadAnylogMainPart(AnyLogItem item, BinaryReader br)
        {
            string category = Encoding.Default.GetString(br.ReadBytes(MAIN_PART_NAME_SIZE)).ToString();//category

            // Prefixes are compared in lower case with StartsWith, so trailing NULs or text after
            // the prefix do not stop a match.
            if (category.ToLowerInvariant().StartsWith("wanttohave"))
            {
                item.Type = Category.Wish;
            }
            else if (category.ToLowerInvariant().StartsWith("wanttogo"))
            {
                item.Type = Category.Place;
            }
            else if (category.ToLowerInvariant().StartsWith("wantsomething"))
            {
                item.Type = Category.Etc;
            }
            else if (category.ToLowerInvariant().StartsWith("wantperformance"))
            {
                item.Type = Category.Performance;
            }
            else if (category.ToLowerInvariant().StartsWith("wantbooklist"))
            {
                item.Type = Category.Book;
            }
            else if (category.ToLowerInvariant().StartsWith("wantrestaurant"))
            {
                item.Type = Category.Restaurant;
            }
            else
            {
                return;
            }

            // The declared size covers the whole part, including the 17-byte name, this 4-byte
            // field and the 64 reserved bytes. Those bytes are subtracted next, so only the field
            // records remain counted. For example, a size of 200 leaves 200 - 17 - 4 - 64 = 115
            // bytes of fields.
            int mainPartSize = BitConverter.ToInt32(br.ReadBytes(SIZE_HEAD_SIZE), 0); // maintpart size
            int remainMainPartSize = mainPartSize - MAIN_PART_NAME_SIZE - SIZE_HEAD_SIZE - MAIN_PART_RESERVED;

            br.ReadBytes(MAIN_PART_RESERVED); // reserved

            // Any exception while reading fields, including a rejected block size or a short
            // integer body, ends the loop quietly. Fields read before that point stay set, and the
            // leftover count is reported below.
            try
            {
                while (remainMainPartSize > 0)
                {
                    byte[] SubTypeMIME = null; //temp byte array

                    // Each record is a 33-byte name, a 4-byte length and a body of that length.
                    // With 115 bytes remaining, a record with a 10-byte body subtracts 33 + 4 + 10
                    // = 47, which leaves 68.
                    string fields = System.Text.Encoding.Default.GetString(br.ReadBytes(MIME_HEAD_SIZE)); //subtype name

                    int itemSize = BitConverter.ToInt32(br.ReadBytes(SIZE_HEAD_SIZE), 0); //item size
                    // The length is validated before it is subtracted or used, so a negative or
                    // oversized value throws into the catch below instead of being applied.
                    CheckBlockSize(br, itemSize);

                    remainMainPartSize -= MIME_HEAD_SIZE + SIZE_HEAD_SIZE + itemSize;

                    // Names are tested by Contains, in this order, and the first match wins. A
                    // name containing several keywords is handled by the earliest branch, for
                    // example "title" over "memo".
                    if (fields.ToLowerInvariant().Contains("title"))
                    {
                        item.Title = Encoding.Default.GetString(br.ReadBytes(itemSize)).Replace("\0",string.Empty);
                    }
                    else if (fields.ToLowerInvariant().Contains("memo"))
                    {
                        item.Memo = Encoding.Default.GetString(br.ReadBytes(itemSize)).Replace("\0", string.Empty);
                    }
                    else if (fields.ToLowerInvariant().Contains("score"))
                    {
                        // BitConverter.ToInt32 reads only the first four bytes of the body. A body
                        // shorter than four bytes throws ArgumentException and ends the loop.
                        item.Score = BitConverter.ToInt32(br.ReadBytes(itemSize), 0);
                    }
                    else if (fields.ToLowerInvariant().Contains("date"))
                    {
                        try
                        {
                            SubTypeMIME = br.ReadBytes(itemSize);
                            item.DateValue = BitConverter.ToInt32(SubTypeMIME, 0);
                            // The integer is read as year, month and day digits: characters 0–3
                            // are the year, 4–5 the month and 6–7 the day, joined with '-'. A
                            // value with fewer than eight digits makes Substring throw, so Date
                            // falls back to default(DateTime) and reading continues.
                            item.Date = DateTime.Parse(string.Format("{0}-{1}-{2}", item.DateValue.ToString().Substring(0, 4), item.DateValue.ToString().Substring(4, 2), item.DateValue.ToString().Substring(6, 2)));
                        }
                        catch (Exception e)
                        {
                            item.Date = default(DateTime);
                            System.Diagnostics.Trace.WriteLine(e.Message);
                        }
                    }
                    else if (fields.ToLowerInvariant().Contains("price"))
                    {
                        item.Price = Encoding.Default.GetString(br.ReadBytes(itemSize)).Replace("\0", string.Empty);
                    }
                    else if (fields.ToLowerInvariant().Contains("image"))
                    {

                        // The header has the form name/code/description after NULs are removed.
                        // Part 1 becomes TypeCode and part 2 becomes TypeString, so a header with
                        // fewer than two '/' throws and ends the loop after the buffer is already
                        // stored.
                        string[] fieldsTypeName = fields.Replace("\0", "").Split('/');

                        item.Image = new MyDiaryImage();
                        item.Image.Buffer = br.ReadBytes(itemSize);
                        item.Image.TypeCode = fieldsTypeName[1];
                        item.Image.TypeString = fieldsTypeName[2];
                    }
                    else if (fields.ToLowerInvariant().Contains("thumbid"))
                    {
                        item.ThumbID = BitConverter.ToInt32(br.ReadBytes(itemSize), 0);
                    }
                    else if (fields.ToLowerInvariant().Contains("thumbimg"))
                    {
                        string[] fieldsTypeName = fields.Replace("\0", "").Split('/');

                        item.ThumbImage = new MyDiaryImage();
                        item.ThumbImage.Buffer = br.ReadBytes(itemSize);
                        item.ThumbImage.TypeCode = fieldsTypeName[1];
                        item.ThumbImage.TypeString = fieldsTypeName[2];
                    }
                    else if (fields.ToLowerInvariant().Contains("time"))
                    {
                        item.Time = Encoding.Default.GetString(br.ReadBytes(itemSize)).Replace("\0", string.Empty);
                    }
                    else if (fields.ToLowerInvariant().Contains("author"))
                    {
                        item.Author = Encoding.Default.GetString(br.ReadBytes(itemSize)).Replace("\0", string.Empty);
                    }
                    else if (fields.ToLowerInvariant().Contains("publish"))
                    {
                        item.Publish = Encoding.Default.GetString(br.ReadBytes(itemSize)).Replace("\0", string.Empty);
                    }
                    else if (fields.ToLowerInvariant().Contains("phone"))
                    {
                        item.Phone = Encoding.Default.GetString(br.ReadBytes(itemSize)).Replace("\0", string.Empty);
                    }
                    else if (fields.ToLowerInvariant().Contains("location"))
                    {
                        item.Location = Encoding.Default.GetString(br.ReadBytes(itemSize)).Replace("\0", string.Empty);
                    }
                    else if (fields.ToLowerInvariant().Contains("store"))
                    {
                        item.Store = Encoding.Default.GetString(br.ReadBytes(itemSize)).Replace("\0", string.Empty);
                    }
                    else if (fields.ToLowerInvariant().Contains("type"))
                    {
                        // The integer is read only for Book or Restaurant. For other categories
                        // the body is skipped.
                        if (item.Type == Category.Book)
                        {
                            item.BookType = item.GetBookCategory(BitConverter.ToInt32(br.ReadBytes(itemSize), 0));
                        }
                        else if (item.Type == Category.Restaurant)
                        {
                            item.RestaurantType = item.GetRestaurantCategory(BitConverter.ToInt32(br.ReadBytes(itemSize), 0));
                        }
                        else
                        {
                            br.ReadBytes(itemSize);
                        }
                    }
                    else
                    {
                        // Unknown field names are skipped by reading their body. Because the byte
                        // count was already subtracted, the running total stays correct.
                        br.ReadBytes(itemSize);
                    }
                }
            }
            catch (Exception e)
            {
                System.Diagnostics.Trace.WriteLine(e.Message);
            }

            // A positive remainder means reading stopped early, for example on an exception. A
            // negative one means the last record's length went past the declared size.
            if (remainMainPartSize != 0)
            {
                MessageBox.Show("Main Part reading Warning\n" + remainMainPartSize + " bytes remain");
            }
        }

        /// <summary>
        /// Reads a diary file into a DiaryItem: raw bytes, file-name values, then the main part and
        /// the deco part on the same reader. Stickers get phoneinfo but no model name.
        /// </summary>
        public DiaryItem ReadDIary(string filename, MemoryType _memoryType, DiaryPhone phoneinfo)
        {
            DiaryItem item = new DiaryItem();
            item.MemoryType = _memoryType;
            FileStream infile = null;
            BinaryReader br = null;
            try
            {
                infile = File.Open(filename, FileMode.Open, FileAccess.Read);
                if (infile == null)
                    return item;
                br = new BinaryReader(infile);
                // Copies the whole file into OriginalSource. The reader is then rewound because
                // the main part is parsed from byte 0.
                item.OriginalSource = br.ReadBytes(Convert.ToInt32(infile.Length));
                infile.Position = 0;

                FileInfo finfo = new FileInfo(filename);
                string[] info = finfo.Name.Split(';');
                // Name parts 0 and 1 are the date and the time, with '-' turned into ':' so
                // DateTime.Parse reads the time. Part 2 is the title, with ".dry" removed. A name
                // with fewer than three ';' parts throws and is caught below.
                item.Date = DateTime.Parse(string.Format("{0} {1}", info[0], info[1].Replace("-", ":")));
                // This title from the file name is overwritten if the main part has a "title"
                // field.
                item.Title = info[2].Replace(".dry",string.Empty);
                // The "y" format gives the culture's year-month pattern, so all entries from the
                // same month share a GroupDate.
                item.GroupDate = item.Date.ToString("y");
                   
                System.Diagnostics.Trace.WriteLine(string.Format("Read Main - File Name : {0}", filename));
                ReadDiaryMainPart(item, br);
                System.Diagnostics.Trace.WriteLine(string.Format("Read Deco - File Name : {0}", filename));
                // The deco part must come after the main part. It has no offset of its own and
                // starts wherever ReadDiaryMainPart left the reader.
                ReadDiaryDecoPart(item, br, phoneinfo);

                // IsMemo is set only after both parts have been read. If either part throws,
                // control goes to the catch and IsMemo keeps its earlier value.
                if (item.DecoItems.Count > 0)
                {
                    item.IsMemo = true;
                }
            }
            catch (Exception e)
            {
                MessageBox.Show(e.ToString());
                OBRARENLogger.Log(string.Format("[MyDairy] {0}", e.ToString()));
                OBRARENLogger.Log(string.Format("[MyDairy] {0}", e.Message));
                OBRARENLogger.Log(string.Format("[MyDairy] {0}", e.Source));
                OBRARENLogger.Log(string.Format("[MyDairy] {0}", e.InnerException));
            }
            finally
            {
                if (br != null)
                {
                    br.Close();
                }
                if (infile != null)
                {
                    infile.Close();
                }
            }

            return item;
        }

        /// <summary>
        /// Same as the overload above, except that ModelName is passed to the deco reader and
        /// stored on each sticker.
        /// </summary>
        public DiaryItem ReadDIary(string filename, MemoryType _memoryType, DiaryPhone phoneinfo,string ModelName)
        {
            DiaryItem item = new DiaryItem();
            item.MemoryType = _memoryType;
            FileStream infile = null;
            BinaryReader br = null;
            try
            {
                infile = File.Open(filename, FileMode.Open, FileAccess.Read);
                if (infile == null)
                    return item;
                br = new BinaryReader(infile);
                item.OriginalSource = br.ReadBytes(Convert.ToInt32(infile.Length));
                infile.Position = 0;

                FileInfo finfo = new FileInfo(filename);
                string[] info = finfo.Name.Split(';');
                item.Date = DateTime.Parse(string.Format("{0} {1}", info[0], info[1].Replace("-", ":")));
                item.Title = info[2].Replace(".dry", string.Empty);
                item.GroupDate = item.Date.ToString("y");

                System.Diagnostics.Trace.WriteLine(string.Format("Read Main - File Name : {0}", filename));
                ReadDiaryMainPart(item, br);
                System.Diagnostics.Trace.WriteLine(string.Format("Read Deco - File Name : {0}", filename));
                ReadDiaryDecoPart(item, br, phoneinfo,ModelName);

                if (item.DecoItems.Count > 0)
                {
                    item.IsMemo = true;
                }
            }
            catch (Exception e)
            {
                MessageBox.Show(e.ToString());
                OBRARENLogger.Log(string.Format("[MyDairy] {0}", e.ToString()));
                OBRARENLogger.Log(string.Format("[MyDairy] {0}", e.Message));
                OBRARENLogger.Log(string.Format("[MyDairy] {0}", e.Source));
                OBRARENLogger.Log(string.Format("[MyDairy] {0}", e.InnerException));
            }
            finally
            {
                if (br != null)
                {
                    br.Close();
                }
                if (infile != null)
                {
                    infile.Close();
                }
            }

            return item;
        }

        /// <summary>
        /// Reads deco blocks until the stream ends. Each block starts with a 17-byte tag. A tag
        /// containing "sticker" or "memo" is parsed; any other tag consumes only its 17 bytes, and
        /// the next tag is read from the following byte. Exceptions are not caught here and go to
        /// ReadDIary's catch.
        /// </summary>
        void ReadDiaryDecoPart(DiaryItem item, BinaryReader br, DiaryPhone phoneinfo, string ModelName)
        {
            while (true) 
            {
                byte[] decoType = new byte[17];
                decoType = br.ReadBytes(17);
                

                // At the end of the stream ReadBytes returns an empty array, which ends the loop.
                // A partial tag of 1 to 16 bytes still goes through to the checks below.
                if (decoType.Length <= 0)
                {
                    break;                  
                }

                string type = Encoding.Default.GetString(decoType);
                if (type == null)
                {
                    break;
                }

                if (type.Length == 0)
                {
                    break;
                }

                // After its tag, a sticker takes a fixed 89 bytes: a 4-byte size, posX, posY,
                // width and height (4 each), a 1-byte front flag, the accessory and set IDs (4
                // each), 56 reserved bytes and a 4-byte rectangular value.
                if (type.ToLowerInvariant().Contains("sticker"))
                {
                    // 2. objsize
                    int nSticSize = BitConverter.ToInt32(br.ReadBytes(4), 0);



                    // 3. posX
                    int posX = BitConverter.ToInt32(br.ReadBytes(4), 0);
                    // 4. posY
                    int posY = BitConverter.ToInt32(br.ReadBytes(4), 0);
                    // 5. width
                    int width = BitConverter.ToInt32(br.ReadBytes(4), 0);
                    // 6. height
                    int height = BitConverter.ToInt32(br.ReadBytes(4), 0);
                    // 8. boolIsFront
                    byte boolIsFront = br.ReadByte();
                    // 9. accessoryID
                    int accID = BitConverter.ToInt32(br.ReadBytes(4), 0);
                    // 10. accessorySetID
                    int accsetID = BitConverter.ToInt32(br.ReadBytes(4), 0);


                    // Skips reserved bytes so the stream lines up with the rectangular value that
                    // follows.
                    br.ReadBytes(56);

                    int stickerRectangular = BitConverter.ToInt32(br.ReadBytes(4), 0);

                    StickerItem decoitem = new StickerItem(posX, posY, width, height, boolIsFront, accID, accsetID, stickerRectangular);
                    decoitem.PhoneInfo = phoneinfo;
                    // This overload is the only place that sets ModelName on a sticker; the
                    // three-argument overload leaves it unset.
                    decoitem.ModelName = ModelName;
                    item.StickerItems.Add(decoitem);
                }
                else if (type.ToLowerInvariant().Contains("memo"))
                {
                    //day memo
                    System.BitConverter.ToInt32(br.ReadBytes(SIZE_HEAD_SIZE), 0);
                    // A memo block has 85 bytes of geometry header (a 4-byte size that is skipped,
                    // 16 bytes of position and size, a 1-byte flag, 8 bytes of IDs and 56
                    // reserved). Then come a 17-byte memo header, three 4-byte values (only the
                    // middle one, memoSize, is kept), 257 bytes of text, a 17-byte image name,
                    // three 4-byte image values and the image bytes. That is 400 bytes plus
                    // imageSize.
                    int posX = BitConverter.ToInt32(br.ReadBytes(SIZE_HEAD_SIZE), 0);
                    int posY = BitConverter.ToInt32(br.ReadBytes(SIZE_HEAD_SIZE), 0);
                    int width = BitConverter.ToInt32(br.ReadBytes(SIZE_HEAD_SIZE), 0);
                    int height = BitConverter.ToInt32(br.ReadBytes(SIZE_HEAD_SIZE), 0);
                    byte boolIsFront = br.ReadByte();
                    int accID = BitConverter.ToInt32(br.ReadBytes(SIZE_HEAD_SIZE), 0);
                    int accsetID = BitConverter.ToInt32(br.ReadBytes(SIZE_HEAD_SIZE), 0);
                    br.ReadBytes(56);

                    string memoHeader = Encoding.Default.GetString(br.ReadBytes(17));
                    memoHeader.Trim('\0');
                    System.BitConverter.ToInt32(br.ReadBytes(SIZE_HEAD_SIZE), 0);
                    int memoSize = BitConverter.ToInt32(br.ReadBytes(SIZE_HEAD_SIZE), 0);
                    System.BitConverter.ToInt32(br.ReadBytes(SIZE_HEAD_SIZE), 0);
                    // The text field is always read at its full fixed width. Trimming NULs from
                    // both ends gives the memo string.
                    string memo = Encoding.Default.GetString(br.ReadBytes(DECO_TEXT_SIZE));
                    memo = memo.Trim('\0');

                    string image = Encoding.Default.GetString(br.ReadBytes(17));
                    // The image name must contain a '/'. Part 1, with NULs trimmed, becomes the
                    // image type, and a name without '/' throws IndexOutOfRangeException to the
                    // caller.
                    string[] arrImage = image.Split('/');
                    string type1 = arrImage[1].Trim('\0');
                    int imagePoX = BitConverter.ToInt32(br.ReadBytes(SIZE_HEAD_SIZE), 0);
                    int imagePoY = BitConverter.ToInt32(br.ReadBytes(SIZE_HEAD_SIZE), 0);
                    int imageSize = BitConverter.ToInt32(br.ReadBytes(SIZE_HEAD_SIZE), 0);
                    byte[] imageBuffer = new byte[imageSize];
                    
                    // The image length is checked against the bytes left before the read, so an
                    // oversized value throws InvalidDataException.
                    CheckBlockSize(br, imageSize);
                    imageBuffer = br.ReadBytes(imageSize);

                    // The untrimmed memo header is passed to DecoItem.GetDecoType to pick the deco
                    // kind. The memo item's type is then decided by that method, not by the tag.
                    DecoItem decoitem = new DecoItem(posX, posY, width, height, boolIsFront, accID, accsetID, memoSize, null, imageBuffer, type1, imagePoX, imagePoY, imageSize, memo, DecoItem.GetDecoType(memoHeader));
                    decoitem.PhoneInfo = phoneinfo;
                    item.DecoItems.Add(decoitem);


                }
            }
            
        }

        /// <summary>
        /// Decodes the "Diary" main part into item: content, title, date value, colour buffer,
        /// layout, font, up to three images and theme. It uses the same countdown over 33-byte
        /// named, size-prefixed records as the wish-list reader.
        /// </summary>
        void ReadDiaryMainPart(DiaryItem item, BinaryReader br)
        {
            byte[] category = br.ReadBytes(MAIN_PART_NAME_SIZE);
            string name = Encoding.Default.GetString(category);
            // The 17 bytes are decoded with any trailing NULs still in place and compared with
            // "Diary". If they differ, the method returns with the reader right after those 17
            // bytes, and the deco reader starts there.
            if (name.CompareTo("Diary") != 0) 
            {              
                return;
            }

            byte[] maintPartSize = br.ReadBytes(SIZE_HEAD_SIZE);
            int nMainSize = BitConverter.ToInt32(maintPartSize, 0);

            // The declared size includes the 17-byte name, the 4-byte size field and 64 reserved
            // bytes. For example, 300 leaves 300 - 85 = 215 bytes of field records to count down.
            int remainMain = nMainSize - MAIN_PART_NAME_SIZE - SIZE_HEAD_SIZE - MAIN_PART_RESERVED;
            
            byte[] reserved = br.ReadBytes(MAIN_PART_RESERVED);
            
            string encodingStr = "";
            try
            {
                while (remainMain > 0)
                {
                    byte[] fieldName = br.ReadBytes(MIME_HEAD_SIZE);
                    string mimesubtype_name = Encoding.Default.GetString(fieldName);
                    int itemSize = BitConverter.ToInt32(br.ReadBytes(SIZE_HEAD_SIZE), 0);
                    // A negative or oversized length throws InvalidDataException. The catch below
                    // ends the loop, and the remaining count triggers the warning.
                    CheckBlockSize(br, itemSize);
                    remainMain -= MIME_HEAD_SIZE + SIZE_HEAD_SIZE + itemSize;
                   
                    // The first matching name wins, in this order: diary, title, date, colorbuf,
                    // layout, fonttype, fontsize, image, thumbid, thumbimg, theme. Anything else
                    // is skipped.
                    if (mimesubtype_name.ToLowerInvariant().Contains("diary"))
                    {
                        encodingStr = Encoding.Default.GetString(br.ReadBytes(itemSize));
                        item.Content = encodingStr.Replace("\0",string.Empty);
                    }
                    else if (mimesubtype_name.ToLowerInvariant().Contains("title"))
                    {
                        encodingStr = Encoding.Default.GetString(br.ReadBytes(itemSize));
                        item.Title = encodingStr.Replace("\0", string.Empty);
                    }
                    else if (mimesubtype_name.ToLowerInvariant().Contains("date"))
                    {
                        byte[] temp = br.ReadBytes(itemSize);
                        // Only the raw integer is stored here. Unlike the wish-list reader, no
                        // DateTime is built from it.
                        item.DateValue = BitConverter.ToInt32(temp, 0);
                    }
                    else if (mimesubtype_name.ToLowerInvariant().Contains("colorbuf"))
                    {
                        encodingStr = Encoding.Default.GetString(br.ReadBytes(itemSize));
	                    item.ColorBuffer = encodingStr.Replace("\0", string.Empty);
                    }
                    else if (mimesubtype_name.ToLowerInvariant().Contains("layout"))
                    {
                        item.LayOutKind = BitConverter.ToInt32(br.ReadBytes(itemSize), 0);
                    }
                    else if (mimesubtype_name.ToLowerInvariant().Contains("fonttype"))
                    {
                        item.FontType = BitConverter.ToInt32(br.ReadBytes(itemSize), 0);
                    }
                    else if (mimesubtype_name.ToLowerInvariant().Contains("fontsize"))
                    {
                        item.FontSize = BitConverter.ToInt32(br.ReadBytes(itemSize), 0);
                        // Font size codes 0, 1 and 2 map to SMALL, MIDDLE and BIG. Any other code
                        // leaves FontSizeType unchanged.
                        if (item.FontSize == 0)
                            item.FontSizeType = FontSizeType.SMALL;
                        else if (item.FontSize == 1)
                            item.FontSizeType = FontSizeType.MIDDLE;
                        else if (item.FontSize == 2)
                            item.FontSizeType = FontSizeType.BIG;
                    }
                    else if (mimesubtype_name.ToLowerInvariant().Contains("image"))
                    {
                        // The slot is chosen by the first of "00", "01" or "02" found in the
                        // lowercased name. An image field matching none of them is neither stored
                        // nor read, yet its length has already been subtracted.
                        if (mimesubtype_name.ToLowerInvariant().Contains("00")) // image00
                        {
                            // The name has the form image00/code/description after NULs are
                            // removed. Parts 1 and 2 fill TypeCode and TypeString, so fewer than
                            // two '/' throw into the catch.
                            string[] arrName = mimesubtype_name.Replace("\0", "").Split('/');
                            item.Image1 = new MyDiaryImage();
                            item.Image1.Buffer = br.ReadBytes(itemSize);
                            item.Image1.TypeCode = arrName[1];
                            item.Image1.TypeString = arrName[2];

                            // IsPhoto is set when the image's Image property is non-null after the
                            // buffer has been assigned.
                            if (item.Image1.Image != null)
                            {
                                item.IsPhoto = true;
                            }
                        }
                        else if (mimesubtype_name.ToLowerInvariant().Contains("01")) // image01
                        {
                            string[] arrName = mimesubtype_name.Replace("\0", "").Split('/');
                            item.Image2 = new MyDiaryImage();
                            item.Image2.Buffer = br.ReadBytes(itemSize);
                            item.Image2.TypeCode = arrName[1];
                            item.Image2.TypeString = arrName[2];

                            if (item.Image2.Image != null)
                            {
                                item.IsPhoto = true;
                            }
                        }
                        else if (mimesubtype_name.ToLowerInvariant().Contains("02")) // image02
                        {
                            string[] arrName = mimesubtype_name.Replace("\0", "").Split('/');
                            item.Image3 = new MyDiaryImage();
                            item.Image3.Buffer = br.ReadBytes(itemSize);
                            item.Image3.TypeCode = arrName[1];
                            item.Image3.TypeString = arrName[2];

                            if (item.Image3.Image != null)
                            {
                                item.IsPhoto = true;
                            }
                        }
                    }
                    else if (mimesubtype_name.ToLowerInvariant().Contains("thumbid"))
                    {
                        // Thumbnail id and image bodies are read and dropped so the stream stays
                        // aligned with the next record.
                        br.ReadBytes(itemSize);
                    }
                    else if (mimesubtype_name.ToLowerInvariant().Contains("thumbimg"))
                    {
                        br.ReadBytes(itemSize);
                    }
                    else if (mimesubtype_name.ToLowerInvariant().Contains("theme"))
                    {
                        item.Theme = BitConverter.ToInt32(br.ReadBytes(itemSize), 0);                        
                    }
                    else
                    {
                        br.ReadBytes(itemSize);
                    }
                }
            }
            catch (Exception e)
            {
                System.Diagnostics.Trace.WriteLine(e.Message);
            }

            // A non-zero remainder is shown to the user: positive when reading stopped early,
            // negative when the last record overran the declared size.
            if (remainMain != 0)
            {
                MessageBox.Show("Main Part reading Warning\n" + remainMain + " bytes remain");
            }
        }

        /// <summary>
        /// Same block format and loop as the four-argument overload: it reads 17-byte tags until
        /// the stream ends and parses sticker and memo blocks. Stickers here get phoneinfo only,
        /// not a model name.
        /// </summary>
        void ReadDiaryDecoPart(DiaryItem item, BinaryReader br, DiaryPhone phoneinfo)
        {           

            while (true)
            {
                byte[] decoType = new byte[17];
                decoType = br.ReadBytes(17);


                if (decoType.Length <= 0)
                {
                    break;
                }
                
                string type = Encoding.Default.GetString(decoType);
                if (type == null)
                {
                    break;
                }

                if (type.Length==0)
                {
                    break;
                }

                if (type.ToLowerInvariant().Contains("sticker"))
                {
                    // 2. objsize
                    int nSticSize = BitConverter.ToInt32(br.ReadBytes(4), 0);



                    // 3. posX
                    int posX = BitConverter.ToInt32(br.ReadBytes(4), 0);
                    // 4. posY
                    int posY = BitConverter.ToInt32(br.ReadBytes(4), 0);
                    // 5. width
                    int width = BitConverter.ToInt32(br.ReadBytes(4), 0);
                    // 6. height
                    int height = BitConverter.ToInt32(br.ReadBytes(4), 0);
                    // 8. boolIsFront
                    byte boolIsFront = br.ReadByte();
                    // 9. accessoryID
                    int accID = BitConverter.ToInt32(br.ReadBytes(4), 0);
                    // 10. accessorySetID
                    int accsetID = BitConverter.ToInt32(br.ReadBytes(4), 0);


                    // Reserved bytes in the sticker block. Skipping them lines the stream up with
                    // the final 4-byte rectangular value.
                    br.ReadBytes(56);

                    int stickerRectangular = BitConverter.ToInt32(br.ReadBytes(4), 0);

                    StickerItem decoitem = new StickerItem(posX, posY, width, height, boolIsFront, accID, accsetID, stickerRectangular);
                    decoitem.PhoneInfo = phoneinfo;
                    item.StickerItems.Add(decoitem);
                }
                else if (type.ToLowerInvariant().Contains("memo"))
                {
                    //day memo
                    System.BitConverter.ToInt32(br.ReadBytes(SIZE_HEAD_SIZE), 0);
                    int posX = BitConverter.ToInt32(br.ReadBytes(SIZE_HEAD_SIZE), 0);
                    int posY = BitConverter.ToInt32(br.ReadBytes(SIZE_HEAD_SIZE), 0);
                    int width = BitConverter.ToInt32(br.ReadBytes(SIZE_HEAD_SIZE), 0);
                    int height = BitConverter.ToInt32(br.ReadBytes(SIZE_HEAD_SIZE), 0);
                    byte boolIsFront = br.ReadByte();
                    int accID = BitConverter.ToInt32(br.ReadBytes(SIZE_HEAD_SIZE), 0);
                    int accsetID = BitConverter.ToInt32(br.ReadBytes(SIZE_HEAD_SIZE), 0);
                    br.ReadBytes(56);

                    string memoHeader = Encoding.Default.GetString(br.ReadBytes(17));
                    memoHeader.Trim('\0');
                    System.BitConverter.ToInt32(br.ReadBytes(SIZE_HEAD_SIZE), 0);
                    int memoSize = BitConverter.ToInt32(br.ReadBytes(SIZE_HEAD_SIZE), 0);
                    System.BitConverter.ToInt32(br.ReadBytes(SIZE_HEAD_SIZE), 0);
                    string memo = Encoding.Default.GetString(br.ReadBytes(DECO_TEXT_SIZE));
                    memo = memo.Trim('\0');

                    string image = Encoding.Default.GetString(br.ReadBytes(17));
                    string[] arrImage = image.Split('/');
                    // Part 1 of the '/'-split image name, with NULs trimmed, becomes the image
                    // type. A name without '/' throws, and the exception is not caught here.
                    string type1 = arrImage[1].Trim('\0');
                    int imagePoX = BitConverter.ToInt32(br.ReadBytes(SIZE_HEAD_SIZE), 0);
                    int imagePoY = BitConverter.ToInt32(br.ReadBytes(SIZE_HEAD_SIZE), 0);
                    int imageSize = BitConverter.ToInt32(br.ReadBytes(SIZE_HEAD_SIZE), 0);
                    byte[] imageBuffer = new byte[imageSize];
                    
                    // The image length is validated against the remaining stream before the read.
                    CheckBlockSize(br, imageSize);
                    imageBuffer = br.ReadBytes(imageSize);

                    DecoItem decoitem = new DecoItem(posX, posY, width, height, boolIsFront, accID, accsetID, memoSize, null, imageBuffer, type1, imagePoX, imagePoY, imageSize, memo, DecoItem.GetDecoType(memoHeader));
                    decoitem.PhoneInfo = phoneinfo;
                    item.DecoItems.Add(decoitem);
                }
              
            }

            
        }

        /// <summary>
        /// Reads deco blocks until the stream ends and returns them as TodayDecoItems. Only tags
        /// containing "memo" become items; any other tag consumes just its 17 bytes. Exceptions go
        /// to ReadTodayDeco's catch.
        /// </summary>
        TodayDecoItems ReadDeco(BinaryReader br, DiaryPhone phoneInfo,DateTime date)
        {
            TodayDecoItems todayItems = new TodayDecoItems();

            while (true)
            {
                byte[] decoType = new byte[17];
                decoType = br.ReadBytes(17);
                if (decoType.Length <= 0)
                {
                    break;
                }

                string type = Encoding.Default.GetString(decoType);
                // A null check and an empty check on the decoded tag both end the loop. The empty
                // case is normally reached through the empty-array check above.
                if (type == null || type.Length == 0)
                {
                    break;
                }
        
                // The memo block layout is the same as in the diary deco reader: 400 fixed bytes
                // plus imageSize.
                if (type.ToLowerInvariant().Contains("memo"))
                {
                    //day memo
                    System.BitConverter.ToInt32(br.ReadBytes(SIZE_HEAD_SIZE), 0);
                    int posX = BitConverter.ToInt32(br.ReadBytes(SIZE_HEAD_SIZE), 0);
                    int posY = BitConverter.ToInt32(br.ReadBytes(SIZE_HEAD_SIZE), 0);
                    int width = BitConverter.ToInt32(br.ReadBytes(SIZE_HEAD_SIZE), 0);
                    int height = BitConverter.ToInt32(br.ReadBytes(SIZE_HEAD_SIZE), 0);
                    byte boolIsFront = br.ReadByte();
                    int accID = BitConverter.ToInt32(br.ReadBytes(SIZE_HEAD_SIZE), 0);
                    int accsetID = BitConverter.ToInt32(br.ReadBytes(SIZE_HEAD_SIZE), 0);
                    br.ReadBytes(56);

                    string memoHeader = Encoding.Default.GetString(br.ReadBytes(17));
                    memoHeader.Trim('\0');
                    System.BitConverter.ToInt32(br.ReadBytes(SIZE_HEAD_SIZE), 0);
                    int memoSize = BitConverter.ToInt32(br.ReadBytes(SIZE_HEAD_SIZE), 0);
                    System.BitConverter.ToInt32(br.ReadBytes(SIZE_HEAD_SIZE), 0);
                    string memo = Encoding.Default.GetString(br.ReadBytes(DECO_TEXT_SIZE));
                    memo = memo.Trim('\0');

                    string image = Encoding.Default.GetString(br.ReadBytes(17));
                    string[] arrImage = image.Split('/');
                    // The image type is part 1 of the '/'-split name with NULs trimmed. A name
                    // without '/' throws out of this method.
                    string type1 = arrImage[1].Trim('\0');
                    int imagePoX = BitConverter.ToInt32(br.ReadBytes(SIZE_HEAD_SIZE), 0);
                    int imagePoY = BitConverter.ToInt32(br.ReadBytes(SIZE_HEAD_SIZE), 0);
                    int imageSize = BitConverter.ToInt32(br.ReadBytes(SIZE_HEAD_SIZE), 0);
                    
                    // The image length is validated before it is used for the read, so a negative
                    // or oversized value throws InvalidDataException.
                    CheckBlockSize(br, imageSize);
                    byte[] imageBuffer = br.ReadBytes(imageSize);

                    // Each item gets the file date, phoneInfo and a 1-based index from
                    // todayItems.Count + 1, so the first memo is 1, the second 2, and so on.
                    TodayDecoItem decoitem = new TodayDecoItem(date, posX, posY, width, height, boolIsFront, accID, accsetID, memoSize, null, imageBuffer, type1, imagePoX, imagePoY, imageSize, memo, DecoItem.GetDecoType(memoHeader), string.Empty,phoneInfo,todayItems.Count+1);
                    todayItems.Add(decoitem);
                }
            }

            return todayItems;
        }
    }
}
