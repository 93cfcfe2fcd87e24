/*
 * Plain data holder for one file entry: name, path, play time and two integer fields, all public
 * and writable.
 */
using System;
using System.Windows;

namespace CalleVex.Widget.VideoConverter
{
    public class ConvertItem
    {
        public String FileName;
        public String FilePath;
        public int PlayTime;
        public int MediaPropety;
        public int NID;

        public ConvertItem()
        {
            MediaPropety = 0;
            PlayTime = 0;
            NID = 0;
        }
    }
}
