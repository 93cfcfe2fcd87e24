/*
 * Extends MediaInfo with photo details. The constructor defaults Creator, Location, Description
 * and Orientation, and derives Title from the base class's FileName.
 */
using System;

namespace Kies.Interface.Multimedia
{
	public class PhotoInfo : MediaInfo
	{
		public byte[] Image;

		public String Title
		{
			get;
			set;
		}
		public String DatePictured
		{
			get;
			set;
		}
		public Int32 Width
		{
			get;
			set;
		}
		public Int32 Height
		{
			get;
			set;
		}
		public String Color
		{
			get;
			set;
		}
		public String Composition
		{
			get;
			set;
		}
		public String CameraModel
		{
			get;
			set;
		}
		public String Creator
		{
			get;
			set;
		}
		public String Location
		{
			get;
			set;
		}
		public String Description
		{
			get;
			set;
		}
		public Int32 Orientation
		{
			get;
			set;
		}

		public PhotoInfo(String filePath)
			: base(filePath)
		{
			Creator = String.Empty;
			Location = String.Empty;
			Description = String.Empty;
			Orientation = 1;

			if (FileName.Length > 0)
			{
				// Title drops everything from the last dot on: "beach.2010.jpg" gives
				// "beach.2010", and "README" stays whole. An empty FileName leaves Title null.
				if (FileName.LastIndexOf('.') >= 0)
					Title = FileName.Substring(0, FileName.LastIndexOf('.'));
				else
					Title = FileName;
			}
		}
	}
}
