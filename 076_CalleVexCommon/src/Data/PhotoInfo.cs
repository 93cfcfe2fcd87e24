/*
 * Photo record that extends MediaFileInfo with image bytes and picture metadata, plus an enum of
 * wallpaper slots and device folders. Both constructors default Creator, Location and Description
 * to empty and Orientation to 1. The path constructor also derives Title from the file name that
 * the base constructor set.
 */
using System;

namespace CalleVex.Common.Data
{
    public class PhotoInfo : MediaFileInfo
    {
        public byte[] Image; // Image to byte[]
        public string Title { get; set; }
        public string DatePictured { get; set; }
        public Int32 Width { get; set; }
        public Int32 Height { get; set; }
        public String Color { get; set; }
        public String Composition { get; set; }
        public String CameraModel { get; set; }
        public String Creator { get; set; }
        public String Location { get; set; }
        public String Description { get; set; }
        public int Orientation { get; set; }

        /// <summary>
        /// Values run from -1 to 10: wallpaper slots use 0 to 5, and each folder value is the
        /// previous one plus one, so MyImage is 6 and MyFile is 10.
        /// </summary>
        public enum MyImage
        {
            NoImage = -1
            , WallPaper_NoSet = 0
            , WallPaper_Idle = 1
            , WallPaper_PowerOn = 2
            , WallPaper_PowerOff = 3
            , WallPaper_CallIn = 4
            , WallPaper_CallOut = 5,
            // The folders that a photo is sent to on the device (the contents manager, 091).
            MyImage = WallPaper_CallOut + 1,
            MyPhoto = MyImage + 1,
            MyVideo = MyPhoto + 1,
            MyMusic = MyVideo + 1,
            MyFile = MyMusic + 1
        }
        public PhotoInfo()
        {
            Creator = System.String.Empty;
            Location = System.String.Empty;
            Description = System.String.Empty;
            Orientation = 1;
        }

        public PhotoInfo(string filePath)
            : base(filePath)
        {
            Creator = System.String.Empty;
            Location = System.String.Empty;
            Description = System.String.Empty;
            Orientation = 1;
            // Title stays null when the base constructor set no FileName, for example when the
            // path is empty.
            if (!string.IsNullOrEmpty(FileName))
            {
                // The name is cut at the last dot only, so "trip.v2.jpg" gives "trip.v2" and
                // ".jpg" gives an empty title; a name without a dot is used whole.
                if (FileName.LastIndexOf('.') >= 0)
                {
                    Title = FileName.Substring(0, FileName.LastIndexOf('.'));
                }
                else
                {
                    Title = FileName;
                }
            }
        }

    }
}
