/*
 * Reads and writes a binary slideshow container: a 144-byte file header, a table of 80-byte item
 * headers, then the image bytes. ParseASL opens a file, checks its two identifying strings, then
 * reads each item header and its image into _items. Writing follows a fixed order: InitNewAsl
 * opens the target and stores the size, delay and rotation, AddItem loads up to 12 images into
 * memory, and Finalize writes the headers and images and closes the file. Integers are stored as
 * little-endian uint32, and results are returned as 1 or 0.
 */
using System;
using System.Text;
using System.Runtime.InteropServices;
using System.IO;
using System.Collections.ObjectModel;


namespace CalleVex.Widget.ContentsManager
{
    public class SEALSCodec
    {
        /// <summary>
        /// On disk this takes 144 bytes: 9 and 11 string bytes, six uint32 values (24 bytes) and
        /// 100 bytes of zero padding.
        /// </summary>
        public struct ASL_FILE_HEADER
        {
            public String magic_key;       	/* file-key, it's always "SECSLIDE\0" */
            public String model_str;       	/* model indication string,it's always "MAJOR\0\0\0\0\0\0" */
            public uint version;         	/* file-header version should be 0 */
            public uint delay;              /* user delay, in miliseconds.0 for not AUTO */
            public uint width;              /* width of the picture in the asl item */
            public uint height;             /* height of the picture in the asl item */
            public uint total;              /* total asl item count  */
            public ASL_ROTATE rotate;            /* rotate mode */
        }

        public enum ASL_ROTATE
        {
            ASL_ROTATE_NO = 0,
            ASL_ROTATE_YES = 1
        }

        /// <summary>
        /// On disk each item header is 80 bytes: a 68-byte name, then size, effect and offset as
        /// uint32, with the offset counted from the start of the file.
        /// </summary>
        public struct ASL_ITEM_HEADER
        {
            public string        name;       /* picture name */
            public uint    size;       /* size of this picture */
            public ASL_EFFECT  effect;     /* transition effect */
            public uint    offset;     /* offset of the picture in this file */
        }

        public enum ASL_EFFECT
        {
            ASL_EFFECT_0 = 0,
            ASL_EFFECT_1 = 1,
            ASL_EFFECT_2 = 2,
            ASL_EFFECT_3 = 3,
            ASL_EFFECT_4 = 4,
            ASL_EFFECT_5 = 5,
            ASL_EFFECT_6 = 6,
            ASL_EFFECT_7 = 7,
            ASL_EFFECT_8 = 8,
            ASL_EFFECT_9 = 9,
            ASL_EFFECT_10 = 10,
            ASL_EFFECT_11 = 11,
            ASL_EFFECT_12 = 12,
            ASL_EFFECT_13 = 13,
            ASL_EFFECT_14 = 14,
            ASL_EFFECT_15 = 15,
            ASL_EFFECT_16 = 16,
            ASL_EFFECT_17 = 17,
            ASL_EFFECT_18 = 18,
            ASL_EFFECT_19 = 19,
            ASL_EFFECT_20 = 20,
            ASL_EFFECT_21 = 21,
            ASL_EFFECT_22 = 22,
            ASL_EFFECT_23 = 23,
            ASL_EFFECT_24 = 24,
            ASL_EFFECT_MAX = 25,
            ASL_EFFECT_NONE = 65534,
            ASL_EFFECT_RANDOM = 65535
        }

        public struct ASL_ITEM
        {
            public ASL_ITEM_HEADER item_header;
            public Byte[] img_data;
        }

        
        /// <summary>
        /// These must match the byte counts that are read and written below; Finalize uses them to
        /// compute each image offset.
        /// </summary>
        private readonly int FILE_HEADER_LENGTH = 144;
        private readonly int ITEM_HEADER_LENGTH = 80;

        /// <summary>
        /// AddItem refuses a thirteenth image; ParseASL does not apply this limit.
        /// </summary>
        private readonly int ASL_ITEM_MAX_COUNT = 12;
        
        private ASL_FILE_HEADER _fileHeader;
        /// <summary>
        /// Kept equal to _items.Count; InitItems resets both.
        /// </summary>
        private int _ItemCount;
        /// <summary>
        /// Opened by ParseASL or InitNewAsl and closed at the end of ParseASL or Finalize.
        /// </summary>
        private FileStream _aslFile;

        ObservableCollection<ASL_ITEM> _items;

        public SEALSCodec()
        {
            _fileHeader = new ASL_FILE_HEADER();
            _items = new ObservableCollection<ASL_ITEM>();
            _ItemCount = 0;
        }

        /// <summary>
        /// Copies source into the front of destination, which must be at least as long; bytes past
        /// source.Length keep their earlier values.
        /// </summary>
        private void CopyBytes(byte[] source, byte[] destination)
        {
            for (int i = 0; i < source.Length; i++)
			{
                destination[i] = source[i];
			}
        }

        private byte[] StrToByteArray(string str)
        {
            System.Text.ASCIIEncoding asciiEncoding = new System.Text.ASCIIEncoding();
            return asciiEncoding.GetBytes(str);
        }

        /// <summary>
        /// Copies Marshal.SizeOf(obj) bytes through unmanaged memory and reads them back as obj's
        /// runtime type, replacing obj with the new value; bytearray must hold at least that many
        /// bytes.
        /// </summary>
        private void ByteArrayToStructure(byte[] bytearray, ref object obj)
        {
            int len = Marshal.SizeOf(obj);
            IntPtr ptr = Marshal.AllocHGlobal(len);
            Marshal.Copy(bytearray, 0, ptr, len);
            obj = Marshal.PtrToStructure(ptr, obj.GetType());
            Marshal.FreeHGlobal(ptr);
        }

        /// <summary>
        /// Returns 1 after reading the full 144 bytes, or 0 when either identifying string does not
        /// match; in that case the stream is left 20 bytes in.
        /// </summary>
        private int ReadFileHeader()
        {
            int result = 0;

            byte[] magic = new byte[9];
            result = ReadByte(_aslFile, magic, 9 /*sizeof(_fileHeader.magic_key)*/);
            // Trailing NULs are trimmed, so the comparisons below see the bare text.
            _fileHeader.magic_key = Encoding.ASCII.GetString(magic).TrimEnd('\0');
            byte[] model = new byte[11];
            result = ReadByte(_aslFile, model, 11 /*sizeof(_fileHeader.model_str)*/);
            _fileHeader.model_str = Encoding.ASCII.GetString(model).TrimEnd('\0');

            if(!_fileHeader.magic_key.Equals("SECSLIDE"))
            {
                // error !
                return 0;
            }
            if(!_fileHeader.model_str.Equals("MAJOR"))
            {
                // error !
                return 0;
            }

            _fileHeader.version = ReadUINT32(_aslFile);
            _fileHeader.delay = ReadUINT32(_aslFile);
            _fileHeader.width = ReadUINT32(_aslFile);
            _fileHeader.height = ReadUINT32(_aslFile);
            _fileHeader.total = ReadUINT32(_aslFile);
            _fileHeader.rotate = (ASL_ROTATE)ReadUINT32(_aslFile);
            
            // Skips the 100 padding bytes, so the stream sits at the first item header, at byte
            // 144.
            _aslFile.Seek((long)100, SeekOrigin.Current);

            result = 1;
            return result;
        }

        /// <summary>
        /// Reads one header at the current position. When readItem is set, the image starts at or
        /// after that point and the image ends inside the file, it also reads the image bytes. The
        /// stream is then put back just after the header, so the next call reads the following
        /// header.
        /// </summary>
        private int ReadItemHeader(ref ASL_ITEM item, bool readItem)
        {
            int result = 0;

            byte[] bytes = new byte[68];
            result = ReadByte(_aslFile, bytes, 68 /*sizeof(item.item_header.name)*/);
            // The name is decoded from all 68 bytes without trimming.
            item.item_header.name = System.Text.Encoding.ASCII.GetString(bytes);
            
            item.item_header.size = ReadUINT32(_aslFile);
            item.item_header.effect = (ASL_EFFECT)ReadUINT32(_aslFile);
            item.item_header.offset = ReadUINT32(_aslFile);
            long pos = _aslFile.Position;

            long itemEnd = (long)item.item_header.offset + (long)item.item_header.size;
            // Example: offset 384 with size 1000 needs a file of at least 1384 bytes; otherwise
            // img_data stays null.
            if(readItem && pos <= (long)item.item_header.offset && itemEnd <= _aslFile.Length)
            {
                _aslFile.Seek((long)item.item_header.offset, SeekOrigin.Begin);

                item.img_data = new Byte[(long)item.item_header.size];
                
                result = ReadByte(_aslFile, item.img_data, (int)item.item_header.size);
                if(result == (long)item.item_header.size)
                {
                    result = 1;
                }
                else
                {
                    result = 0;
                }
             }
             _aslFile.Seek((long)pos, SeekOrigin.Begin);
             return 0;
        }

        /// <summary>
        /// Returns the count FileStream.Read actually delivered, which can be less than length near
        /// the end of the file.
        /// </summary>
        private int ReadByte(FileStream file, Byte[] buffer, int length)
        {
            int readlen = 0;

            readlen = file.Read(buffer, 0, length);
            
            return readlen;
        }

        private uint ReadUINT32(FileStream file)
        {
            uint value = 0;
            Byte[] buffer = new Byte[4];

            int ret = ReadByte(file, buffer, 4);
            if(ret == 4)
            {
                // Little-endian: the bytes 01 02 00 00 give 0x201 = 513; a short read leaves the
                // value at 0.
                value = (((uint)buffer[3]) << 24) | (((uint)buffer[2]) << 16) | (((uint)buffer[1]) << 8) | (((uint)buffer[0]));
            }

            return value;
        }

        /// <summary>
        /// Writes value as four little-endian bytes, the inverse of ReadUINT32; it always returns
        /// 1.
        /// </summary>
        private int WriteUINT32(FileStream file, uint value)
        {
            int ret = 1;
            byte[] buf = new byte[4];

            buf[3] = (byte)(value >> 24 & 0xff);
            buf[2] = (byte)(value >> 16 & 0xff);
            buf[1] = (byte)(value >> 8 & 0xff);
            buf[0] = (byte)(value & 0xff);
            file.Write(buf, 0, 4);

            return ret;
        }

        public void InitItems()
        {
            if(_items.Count > 0)
            {
                _items.Clear();
            }
            _ItemCount = 0;
        } 

        /// <summary>
        /// Returns ReadFileHeader's result. Items load only when the header is recognised and total
        /// is non-zero, and the file is closed before returning.
        /// </summary>
        public int ParseASL(System.String strAslFile)
        {
            int result = 0;

            InitItems();

            _aslFile = System.IO.File.OpenRead(strAslFile);

            if (_aslFile == null)
            {
                return result;
            }
            result = ReadFileHeader();
            if (result == 1 && _fileHeader.total > 0)
            {
                // Caps the loop at the number of 80-byte headers that fit after the file header: a
                // 1000-byte file allows (1000 - 144) / 80 = 10, so a header claiming 50 items
                // yields 10.
                long maxItems = Math.Max(0L, (_aslFile.Length - FILE_HEADER_LENGTH) / ITEM_HEADER_LENGTH);
                long itemTotal = Math.Min((long)_fileHeader.total, maxItems);
                for (int i = 0; i < itemTotal; i++)
                {
                    ASL_ITEM item = new ASL_ITEM();
                    ReadItemHeader(ref item, true);
                    _items.Add(item);
                    _ItemCount++;
                }
            }
            _aslFile.Close();
            return result;
        }

        public int GetItemCount()
        {
            return _ItemCount;
        } 

        public ASL_FILE_HEADER GetAslFileHeader()
        {
            return _fileHeader;
        }

        /// <summary>
        /// Creates or overwrites targetFilePath with the image bytes of the 0-based item index,
        /// writing as many bytes as its header size states.
        /// </summary>
        public int SaveItemImageToFile(string targetFilePath, int index)
        {
            int result = 0;
            
            FileStream fs = System.IO.File.Create(targetFilePath);
            
            if(fs != null)
            {
                fs.Write(_items[index].img_data, 0, (int)_items[index].item_header.size);
                result = 1;
            }
            else
            {
                result = 0;
            }

            fs.Close();
            return result;
        }

        /// <summary>
        /// Clears any held items, opens filePath for writing and stores the header values for
        /// Finalize; nothing is written to the file yet.
        /// </summary>
        public int InitNewAsl(System.String filePath, int width, int height, int delay, ASL_ROTATE rotate)
        {
            int result = 0;
            InitItems();

            _aslFile = System.IO.File.Open(filePath, System.IO.FileMode.OpenOrCreate, System.IO.FileAccess.Write);
            if (_aslFile == null)
            {
                return result;
            }
            _fileHeader.width = (uint)width;
            _fileHeader.height = (uint)height;
            _fileHeader.delay = (uint)delay;
            _fileHeader.rotate = rotate;

            result = 1;
            return result;
        }

        /// <summary>
        /// Reads a whole image file into memory as the next item; returns 0 without reading once 12
        /// items are held.
        /// </summary>
        public int AddItem(string jpgFileName, ASL_EFFECT effect)
        {
            int result = 0;

            if (_ItemCount >= ASL_ITEM_MAX_COUNT)
            {
                return result;
            }

            System.IO.FileStream imgFile = System.IO.File.Open(jpgFileName, System.IO.FileMode.Open, System.IO.FileAccess.Read);

            if (imgFile == null)
            {
                return result;
            }

            ASL_ITEM item = new ASL_ITEM();

            // Names follow the 1-based position, so the third item added becomes "3.jpg".
            item.item_header.name = String.Format("{0}.jpg", _ItemCount + 1);
            item.item_header.size = (uint)imgFile.Length;
            item.item_header.effect = effect;
            item.img_data = new Byte[(long)item.item_header.size];

            imgFile.Read(item.img_data, 0, (int)item.item_header.size);
            imgFile.Close();

            _items.Add(item);
            result = 1;
            _ItemCount++;
            return result;
        }

        /// <summary>
        /// Writes the file header, all item headers, then all image bytes, in that order, and
        /// closes the file; returns 0 without writing when there are no items or no open file.
        /// </summary>
        public int Finalize()
        {
            int result = 0;

            if (_ItemCount <= 0 || _aslFile == null)
            {
                return result;
            }

            _fileHeader.magic_key = "SECSLIDE\0";
            _fileHeader.model_str = "MAJOR\0\0\0\0\0\0";
            _fileHeader.version = 1;
            _fileHeader.total = (uint)_ItemCount;

            byte[] bytes = StrToByteArray(_fileHeader.magic_key);
            _aslFile.Write(bytes, 0, 9);
            bytes = StrToByteArray(_fileHeader.model_str);
            _aslFile.Write(bytes, 0, 11);

            WriteUINT32(_aslFile, _fileHeader.version);
            WriteUINT32(_aslFile, _fileHeader.delay);
            WriteUINT32(_aslFile, _fileHeader.width);
            WriteUINT32(_aslFile, _fileHeader.height);
            WriteUINT32(_aslFile, _fileHeader.total);
            WriteUINT32(_aslFile, (uint)_fileHeader.rotate);
            Byte[] nullbytes = new byte[100];
            _aslFile.Write(nullbytes, 0, 100);

            // Images start right after the header table: with 3 items the first lands at 144 + 80
            // * 3 = 384, and the second at 384 plus the first image's size.
            uint offset = (uint)(FILE_HEADER_LENGTH + (ITEM_HEADER_LENGTH * _ItemCount));

            byte[] name_bytes = new byte[68];
            for (int i = 0; i < _ItemCount; i++)
            {
                // The name is copied into a reused 68-byte buffer, so it must fit in 68 ASCII
                // bytes.
                CopyBytes(StrToByteArray(_items[i].item_header.name), name_bytes);
                _aslFile.Write(name_bytes, 0, 68);
                WriteUINT32(_aslFile, _items[i].item_header.size);
                WriteUINT32(_aslFile, (uint)_items[i].item_header.effect);
                WriteUINT32(_aslFile, offset);

                offset += _items[i].item_header.size;
            }

            // Images are written in the same order as their headers, so each one lands at the
            // offset recorded for it.
            for (int j = 0; j < _ItemCount; j++)
            {
                _aslFile.Write(_items[j].img_data, 0, (int)_items[j].item_header.size);
            }
            result = 1;

            _aslFile.Close();
            
            return result;
        }
    }
}
