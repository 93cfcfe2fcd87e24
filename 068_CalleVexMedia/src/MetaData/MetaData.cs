/*
 * Turns raw image metadata into readable text. The translation class maps numeric TIFF, EXIF and
 * GPS tag ids to display names. Rational holds a numerator and denominator built from integers or
 * decoded from eight bytes. GPSRational splits a 24-byte value into three Rationals for degree,
 * minute and second output. The classes share no state, and a tag's name and its rational value
 * are looked up independently.
 */
#region Using Directives

using System;
using System.Collections;
using System.Security;
using System.Windows;
using CalleVex.Common;
#endregion Using Directives

namespace CalleVex.Media.MetaData {
    #region translation table property ID, DESCRIPTION     
    /// <summary>
    ///  Image meta date properity tranlate table
    /// </summary>
	public class translation : Hashtable {
		/// <summary>
		/// Keys are boxed int values, and Hashtable compares boxed keys by type as well as value,
		/// so a lookup with a short or uint id finds nothing. The GPS ids 0 to 26 share one number
		/// space with all the other tags, so the table cannot tell which directory a tag came from.
		/// Add throws on a repeated key, so adding an id already present makes the constructor
		/// throw.
		/// </summary>
		public translation() {
			Add(34665,"Exif IFD");
			Add(34853,"Gps IFD");
			Add(254,"New Subfile Type");
			Add(255,"Subfile Type");
			Add(256,"Image Width");
			Add(257,"Image Height");
			Add(258,"Bits Per Sample");
			Add(259,"Compression");
			Add(262,"Photometric Interp");
			Add(263,"Thresh Holding");
			Add(264,"Cell Width");
			Add(265,"Cell Height");
			Add(266,"Fill Order");
			Add(269,"Document Name");
			Add(271,"Maker");
			Add(272,"Model");
			Add(273,"Strip Offsets");
			Add(274,"Orientation");
			Add(277,"Samples PerPixel");
			Add(278,"Rows Per Strip");
			Add(279,"Strip Bytes Count");
			Add(280,"Min Sample Value");
			Add(281,"Max Sample Value");
			Add(282,"X Resolution");
			Add(283,"Y Resolution");
			Add(284,"Planar Config");
			Add(285,"Page Name");
			Add(286,"X Position");
			Add(287,"Y Position");
			Add(288,"Free Offset");
			Add(289,"Free Byte Counts");
			Add(290,"Gray Response Unit");
			Add(291,"Gray Response Curve");
			Add(292,"T4 Option");
			Add(293,"T6 Option");
			Add(296,"Resolution Unit");
			Add(297,"Page Number");
			Add(301,"Transfer Funcition");
			Add(305,"Software");
			Add(306,"Date Time");
			Add(315,"Artist");
			Add(316,"Host Computer");	
			Add(317,"Predictor");
			Add(318,"White Point");
			Add(319,"Primary Chromaticities");
			Add(320,"ColorMap");
			Add(321,"Halftone Hints");
			Add(322,"Tile Width");
			Add(323,"Tile Length");
			Add(324,"Tile Offset");
			Add(325,"Tile ByteCounts");
			Add(332,"InkSet");
			Add(333,"Ink Names");
			Add(334,"Number Of Inks");
			Add(336,"Dot Range");
			Add(337,"Target Printer");
			Add(338,"Extra Samples");
			Add(339,"Sample Format");
			Add(340,"S Min Sample Value");
			Add(341,"S Max Sample Value");
			Add(342,"Transfer Range");
			Add(512,"JPEG Proc");
			Add(513,"JPEG InterFormat");
			Add(514,"JPEG InterLength");
			Add(515,"JPEG RestartInterval");
			Add(517,"JPEG LosslessPredictors");
			Add(518,"JPEG PointTransforms");
			Add(519,"JPEG QTables");
			Add(520,"JPEG DCTables");
			Add(521,"JPEG ACTables");
			Add(529,"YCbCr Coefficients");
			Add(530,"YCbCr Subsampling");
			Add(531,"YCbCr Positioning");
			Add(532,"REF Black White");
			Add(34675,"ICC Profile");
			Add(769,"Gamma");
			Add(770,"ICC Profile Descriptor");
			Add(771,"SRGB RenderingIntent");
			Add(800,"Image Title");
			Add(33432,"Copyright");
			Add(20481,"Resolution X Unit");
			Add(20482,"Resolution Y Unit");
			Add(20483,"Resolution X LengthUnit");
			Add(20484,"Resolution Y LengthUnit");
			Add(20485,"Print Flags");
			Add(20486,"Print Flags Version");
			Add(20487,"Print Flags Crop");
			Add(20488,"Print Flags Bleed Width");
			Add(20489,"Print Flags Bleed Width Scale");
			Add(20490,"Halftone LPI");
			Add(20491,"Halftone LPIUnit");
			Add(20492,"Halftone Degree");
			Add(20493,"Halftone Shape");
			Add(20494,"Halftone Misc");
			Add(20495,"Halftone Screen");
			Add(20496,"JPEG Quality");
			Add(20497,"Grid Size");
			Add(20498,"Thumbnail Format");
			Add(20499,"Thumbnail Width");
			Add(20500,"Thumbnail Height");
			Add(20507,"Thumbnail Data");
			Add(20512,"Thumbnail ImageWidth");
			Add(1282,"Thumbnail ImageHeight");
			Add(20515,"Thumbnail Compression");
			Add(20521,"Thumbnail Orientation");
			Add(20525,"Thumbnail ResolutionX");
			Add(20526,"Thumbnail ResolutionY");
			Add(20528,"Thumbnail ResolutionUnit");
			Add(20531,"Thumbnail DateTime");
			Add(20736,"Frame Delay");
			Add(20737,"Loop Count");
			Add(20752,"Pixel Unit");
			Add(20753,"Pixel PerUnit X");
			Add(20754,"Pixel PerUnit Y");
			Add(20755,"Palette Histogram");
			Add(33434,"Exposure Time");
			Add(33437,"F-Number");
			Add(34850,"Exposure Program");
			Add(34852,"Spectral Sense");
			Add(34855,"ISO Speed");
			Add(34856,"OECF");
			Add(36864,"Exif Version");
			Add(36867,"DateTimeOriginal");
			Add(36868,"DateTimeDigitized");
			Add(37121,"ComponentsConfiguration");
			Add(37122,"CompressedBPP");
			Add(37377,"Shutter Speed");
			Add(37378,"Aperture");
			Add(37379,"Brightness");
			Add(37380,"Exposure Bias");
			Add(37381,"MaxAperture");
			Add(37382,"SubjectDistance");
			Add(37383,"Metering Mode");
			Add(37384,"LightSource");
			Add(37385,"Flash");
			Add(37386,"FocalLength");
			Add(37520,"SubsecTime");
			Add(37521,"SubsecTimeOriginal");
			Add(37522,"SubsecTimeDigitized");
			Add(40960,"FPX Version");
			Add(40961,"ColorSpace");
			Add(40962,"PixelXDimension");
			Add(40963,"PixelYDimension");
			Add(40964,"RelatedWav");
			Add(40965,"Interop");
			Add(41483,"FlashEnergy");
			Add(41484,"SpatialFR");
			Add(41486,"FocalXRes");
			Add(41487,"FocalYRes");
			Add(41488,"FocalResUnit");
			Add(41492,"Subject Loc");
			Add(41493,"Exposure Index");
			Add(41495,"Sensing Method");
			Add(41728,"FileSource");
			Add(41729,"SceneType");
			Add(41730,"CfaPattern");
			Add(41986,"Exposure Mode");
			Add(41987,"White Balance");
			Add(41988,"DigitalZoomRatio");
			Add(41989,"FocalLength(35mm)");
			Add(41990,"Scene Capture Type");
			Add(41992,"Contrast");
			Add(41993,"Saturation");
			Add(41994,"Sharpness");
			Add( 0,"Gps Ver");
			Add( 1,"Gps LatitudeRef");
			Add( 2,"Gps Latitude");
			Add( 3,"Gps LongitudeRef");
			Add( 4,"Gps Longitude");
			Add( 5,"Gps AltitudeRef");
			Add( 6,"Gps Altitude");
			Add( 7,"Gps GpsTime");
			Add( 8,"Gps GpsSatellites");
			Add( 9,"Gps GpsStatus");
			Add(10,"Gps GpsMeasureMode");
			Add(11,"Gps GpsDop");
			Add(12,"Gps SpeedRef");
			Add(13,"Gps Speed");
			Add(14,"Gps TrackRef");
			Add(15,"Gps Track");
			Add(16,"Gps ImgDirRef");
			Add(17,"Gps ImgDir");
			Add(18,"Gps MapDatum");
			Add(19,"Gps DestLatRef");
			Add(20,"Gps DestLat");
			Add(21,"Gps DestLongRef");
			Add(22,"Gps DestLong");
			Add(23,"Gps DestBearRef");
			Add(24,"Gps DestBear");
			Add(25,"Gps DestDistRef");
			Add(26,"Gps DestDist");            
		}
	}
    #endregion translation table property ID, DESCRIPTION

    #region Internal Class

    /// <summary>
    /// An integer fraction used to show rational tag values; the integer constructors reduce it,
    /// while the byte constructor keeps the stored values as they are.
    /// </summary>
    internal class Rational {
        private int n;
        private int d;

        /// <summary>
        /// Reduces by the greatest common divisor: for example, (6, 4) becomes 3/2.
        /// </summary>
        public Rational(int n, int d) {
            this.n = n;
            this.d = d;
            simplify(ref this.n, ref this.d);
        }
        /// <summary>
        /// Convert.ToInt32 throws OverflowException for any value above int.MaxValue, so very large
        /// unsigned rationals cannot be built this way.
        /// </summary>
        public Rational(uint n, uint d) {
            this.n = Convert.ToInt32(n);
            this.d = Convert.ToInt32(d);
            simplify(ref this.n, ref this.d);
        }
        public Rational() {
            n = d = 0;
        }
        /// <summary>
        /// Reads the numerator from bytes 0 to 3 and the denominator from bytes 4 to 7, in the host
        /// byte order that BitConverter uses. Fewer than eight bytes makes Array.Copy throw. The
        /// fraction is not reduced, so 1234/100 stays as it is.
        /// </summary>
        public Rational(byte[] bytes) {
            
            byte[] _n = new byte[4];
            byte[] _d = new byte[4];
                
            Array.Copy(bytes, 0, _n, 0, 4);
            Array.Copy(bytes, 4, _d, 0, 4);
            n = BitConverter.ToInt32(_n, 0);
            d = BitConverter.ToInt32(_d, 0);
        }


        /// <summary>
        /// A null separator falls back to "/", so Rational(6, 4).ToString(null) gives "3/2".
        /// </summary>
        public string ToString(string sp) {
            if (sp == null)  sp = "/";
            return (n.ToString() + sp + d.ToString());
        }

        /// <summary>
        /// A zero denominator yields 0 instead of a division result. Otherwise the quotient is
        /// rounded to two places with Math.Round's default banker's rounding, so 1/3 gives 0.33.
        /// </summary>
        public double ToDouble() {
            if (d == 0) {
                return 0;
            }
            return Math.Round(Convert.ToDouble(n) / Convert.ToDouble(d), 2);
        }

        /// <summary>
        /// A zero on either side leaves both values unchanged, which keeps euclid from dividing by
        /// zero.
        /// </summary>
        private void simplify(ref int a, ref int b) {
			if (a == 0 || b == 0)	return;
			int g = euclid(a, b);
			a = a /g; b = b / g; 
        }
        /// <summary>
        /// Recursive Euclid: euclid(6, 4) goes to euclid(4, 2), then to euclid(2, 0), which returns
        /// 2. Because % keeps the sign of the dividend, a negative input can give a negative
        /// divisor: (-6, 4) reduces to 3/-2.
        /// </summary>
        private int euclid(int a, int b) {
	        if (b == 0) return a;
	        return euclid(b,a % b);
        }
       }

    /// <summary>
    /// Three consecutive rationals, as a GPS latitude, longitude or time value is stored, shown in
    /// degree, minute and second form.
    /// </summary>
    internal sealed class GPSRational {
        private Rational _hours;
        private Rational _minutes;
        private Rational _seconds;

        public Rational Hours {
            get { return _hours; }
            set { _hours = value; }
        }
        public Rational Minutes {
            get { return _minutes; }
            set { _minutes = value; }
        }
        public Rational Seconds {
            get { return _seconds; }
            set { _seconds = value; }
        }

        /// <summary>
        /// Needs at least 24 bytes. Each 8-byte slice at offsets 0, 8 and 16 becomes an unreduced
        /// Rational, and a shorter array makes Array.Copy throw.
        /// </summary>
        public GPSRational(byte[] bytes) {
            byte[] _h = new byte[8];
            byte[] _m = new byte[8];
            byte[] _s = new byte[8];

            Array.Copy(bytes, 0, _h, 0, 8);
            Array.Copy(bytes, 8, _m, 0, 8);
            Array.Copy(bytes, 16, _s, 0, 8);
            _hours = new Rational(_h);
            _minutes = new Rational(_m);
            _seconds = new Rational(_s);
        }

        /// <summary>
        /// For example, 37/1, 25/1 and 1234/100 give 37° 25' 12.34". Numbers follow the current
        /// culture's decimal separator.
        /// </summary>
        public override string ToString() {
            return _hours.ToDouble() + "° " + _minutes.ToDouble() + "' " + _seconds.ToDouble() + "\"";
        }

        /// <summary>
        /// The same three values as in ToString, joined by the given separator and without unit
        /// marks.
        /// </summary>
        public string ToString(string separator) {
            return _hours.ToDouble() + separator + _minutes.ToDouble() + separator + _seconds.ToDouble();
        }
    }

    #endregion Internal Class
}
