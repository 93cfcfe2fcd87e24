/*
 * Holds e-book metadata (title, author, publisher, ISBN, DRM state, cover) on top of the file
 * details that MediaInfo fills in from the path.
 */
using System;

namespace Kies.Interface.Multimedia
{
	public class EBookInfo:MediaInfo
	{
		public String Title { get; set; }

		public String Category { get; set; }

		public String Author { get; set; }

		public String Publisher { get; set; }

		public String Subject { get; set; }

		public String Copyright { get; set; }

		public DateTime Date { get; set; }

		public String ISBN { get; set; }

		public bool IsLicenseExpired { get; set; }

		public String DRM { get; set; }

		public EMediaProperty DRMProperty { get; set; }

		public String BookCoverPath { get; set; }

		public byte[] BookCover { get; set; }

		public EBookInfo(String filePath)
			: base(filePath)
		{
		}

		public override String ToString()
		{
			// Returns Title, so lists showing these objects display titles; an unset title yields
			// null.
			return Title;
		}
	}
}
