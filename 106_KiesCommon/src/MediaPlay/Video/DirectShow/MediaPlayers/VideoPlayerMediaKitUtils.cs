/*
 * Classifies a video file by its extension and, for .avi files only, by two DRM probes, then opens
 * it in a DirectShow filter graph to read its length. GetVideoInfo asks UTIL.GetMediaType for the
 * type, which uses GetFileExtension, the native __MA_IsDrmFile check and a read of the file's
 * first characters. An eMT_SYTEBEXDRM file gets its own source filter added and rendered by hand,
 * while every other type goes through RenderFile. Any exception on that path falls back to a fresh
 * graph built around a source filter chosen by fixed CLSID, and the last stored HRESULT decides
 * the boolean result.
 */
using System;
using System.Runtime.InteropServices;
using System.Diagnostics;
using System.IO;

namespace Kies.Common.MediaPlay.Video.DirectShow.MediaPlayers
{
    class CommonType
    {
        /// <summary>
        /// GetMediaType returns only eMT_Unknown, eMT_Normal, eMT_WM, eMT_SYTEBEXDRM,
        /// eMT_NETSYNCDRM and eMT_PLAYREADYDRM.
        /// </summary>
        public enum MEDIA_TYPE
        {
            eMT_Unknown,
            eMT_Normal,
            eMT_WM,		
            eMT_SMF,
            eMT_SVI,
            eMT_SYTEBEXDRM,          // SyteBex DRM Format
            eMT_NETSYNCDRM,			      // NetSync DRM Format
            eMT_PLAYREADYDRM,                   // PlayReady DRM Format
        }
    }

    class UTIL
    {
		//============================================================================================
		//For SyteBexDRM PlayBack support.
		//============================================================================================
		[DllImport("MACSSDK.dll",CharSet=CharSet.Unicode)]
		public static extern void __MA_CloseFile(int ptr);

		/// <summary>
		/// Called only through IsSyteBexDRM, which catches any exception from it, such as the DLL
		/// failing to load, and treats that as false.
		/// </summary>
		[DllImport("MACSSDK.dll",CharSet=CharSet.Unicode)]
		public static extern bool __MA_IsDrmFile(string str);

		[DllImport("MACSSDK.dll",CharSet=CharSet.Unicode)]
		public static extern int __MA_OpenFile(string path, string key);

		[DllImport("MACSSDK.dll",CharSet=CharSet.Unicode)]
		public static extern bool __MA_ReadFile(int ptr, byte []buf, int len, out int ret);

		[DllImport("MACSSDK.dll",CharSet=CharSet.Unicode)]
		public static extern int __MA_SetFilePointer(int ptr, long len, int flag);

		[DllImport("MACSSDK.dll",CharSet=CharSet.Unicode)]
		public static extern long __MA_GetFileSize(int ptr);

        [DllImport("MACSSDK.dll", CharSet = CharSet.Unicode)]
        public static extern bool __MA_IsLicExist(string path);

        [DllImport("MACSSDK.dll", CharSet = CharSet.Unicode)]
        public static extern bool __MA_IssueLicense(string szUID, string szUserNo, string szPath, string szError, out int ptr_ErrorCode, bool isSubScription, bool isRegDevice);


        /// <summary>
        /// Returns everything from the last dot on, dot included, so "C:\v\clip.avi" gives ".avi",
        /// while "C:\v.1\clip" gives ".1\clip" because the dot in the folder name is the last one.
        /// </summary>
        public string GetFileExtension(string fileName)
        {

            // An empty name returns null, but a null name throws NullReferenceException here.
            if (fileName.Length < 1)
                return null;

            string strExt;

            string strBuf = fileName;
            int nTmp = strBuf.LastIndexOf(".");
            // No dot at all returns null, which GetMediaType then reports as eMT_Unknown.
            if (nTmp < 0)
                return null;
            strExt = strBuf.Substring(nTmp);

            if (strExt.Length < 1)
                return null;

            return strExt;
        }


        /// <summary>
        /// Returns false both when the native check says no and when the call throws; the exception
        /// is only traced.
        /// </summary>
        public bool IsSyteBexDRM(string fileName)
        {
            bool bCheck = false;

            try
            {
                bCheck = __MA_IsDrmFile(fileName);
            }
            catch (System.Exception ex)
            {
                Trace.WriteLine("SyteBexDrm Check Exception Error" + ex.Message);
            }

            return bCheck;
        }

        /// <summary>
        /// Unlike IsSyteBexDRM this has no catch, so a missing or locked file throws out of the
        /// method and out of GetMediaType.
        /// </summary>
        public bool IsNetSyncDRM(string fileName)
        {
            char[] tmpTxt = new char[8];

            System.IO.StreamReader sr = null;
            try
            {
                System.IO.FileStream fs = new System.IO.FileStream(fileName, System.IO.FileMode.Open, System.IO.FileAccess.Read);
                sr = new System.IO.StreamReader(fs);	//파일이 아직 열려있음
                // Reads at most seven characters, decoded by StreamReader's default encoding, into
                // the eight-slot buffer; a shorter file leaves the remaining slots as '\0'.
                sr.ReadBlock(tmpTxt, 0, 7);
            }
            finally
            {
                // Closing the reader also closes the underlying FileStream, so fs needs no
                // separate close.
                if (sr != null)
                    sr.Close();
            }

            string checkNetSync = new String(tmpTxt);
            Trace.WriteLine("NetSync DRM Text : " + checkNetSync);

            // String.Compare here is case-sensitive, so a file starting with "netsync" is not
            // matched.
            if (String.Compare(checkNetSync, "NETSYNC") == 0)
            {
                return true;
            }

            return false;

        }

        /// <summary>
        /// Extension matches are case-sensitive, so ".AVI" or ".Mp4" fall through to eMT_Unknown.
        /// For .avi the native DRM check runs first, so a file passing both probes is reported as
        /// eMT_SYTEBEXDRM.
        /// </summary>
        public CommonType.MEDIA_TYPE GetMediaType(string pwsFileName)
        {
            string strExt = GetFileExtension(pwsFileName);

            if (String.Compare(strExt, ".avi") == 0)
            {
                if (IsSyteBexDRM(pwsFileName))
                {
                    Trace.WriteLine("Ext Check : SYTEBEXDRM avi File");
                    return CommonType.MEDIA_TYPE.eMT_SYTEBEXDRM;
                }
                else if (IsNetSyncDRM(pwsFileName))
                {
                    return CommonType.MEDIA_TYPE.eMT_NETSYNCDRM;
                }
                else
                {
                    Trace.WriteLine("Ext Check : normal avi File");
                    return CommonType.MEDIA_TYPE.eMT_Normal;
                }
            }
            else if (String.Compare(strExt, ".pyv") == 0)
            {
                Trace.WriteLine("Ext Check : PlayReady DRM File");
                return CommonType.MEDIA_TYPE.eMT_PLAYREADYDRM;
            }
            else if ((String.Compare(strExt, ".wmv") == 0) || (String.Compare(strExt, ".wma") == 0) || (String.Compare(strExt, ".asf") == 0) || (String.Compare(strExt, ".vob") == 0))
            {
                Trace.WriteLine("Ext Check : normal wmv wma vob File");
                return CommonType.MEDIA_TYPE.eMT_WM;
            }
            else if ((String.Compare(strExt, ".dat") == 0) || (String.Compare(strExt, ".mpg") == 0) || (String.Compare(strExt, ".mov") == 0) || (String.Compare(strExt, ".mpeg") == 0) || (String.Compare(strExt, ".rm") == 0) || (String.Compare(strExt, ".rmvb") == 0) || (String.Compare(strExt, ".mp4") == 0) || (String.Compare(strExt, ".m4v") == 0))
            {
                Trace.WriteLine("Ext Check : normal etc.. File");
                return CommonType.MEDIA_TYPE.eMT_Normal;
            }

            return CommonType.MEDIA_TYPE.eMT_Unknown;
        }
    }

    /// <summary>
    /// Provides media infomation for the physical media file.
    /// </summary>
    public class VideoPlayerMediaKitUtils
    {
        public VideoPlayerMediaKitUtils()
        {
        }


        /// <summary>
        /// Returns the Video information.
        /// </summary>
        /// <param name="fileName">the video file name to get the name from.</param>
        /// <param name="videoName">Returns the Video Name.</param>
        /// <param name="playTime">Returns the Video Play Time.</param>
        /// <returns>Returns whether the process is success or not.</returns>
        public bool GetVideoInfo(string fileName, out string videoName, out double playTime)
        {
            // GetMediaType runs outside the try, so an exception from IsNetSyncDRM escapes
            // GetVideoInfo instead of reaching the fallback.
            UTIL util = new UTIL();
            CommonType.MEDIA_TYPE MediaType = CommonType.MEDIA_TYPE.eMT_Unknown;
            MediaType = util.GetMediaType(fileName);

            // The name extraction below takes the text between the last backslash and the last
            // dot: "C:\v\clip.mp4" has them at 4 and 9, giving Substring(5, 4) = "clip". A name
            // with no dot gives a negative length and throws, also outside the try.
            IGraphBuilder graphBuilder = null;

            // Extract media file's name from full path
            videoName = fileName.Substring(fileName.LastIndexOf('\\') + 1, fileName.LastIndexOf('.') - fileName.LastIndexOf('\\') - 1);

            // Initial RetVal
            int iRetVal = 0;

            IMediaPosition mediaPosition;
            double fMediaLength;

            System.Type comType = null;
            object comObj = null;

            // iRetVal keeps whichever HRESULT was stored last on either path; a negative value
            // there makes the method return false.
            try
            {
               
                comType = System.Type.GetTypeFromCLSID(Clsid.FilterGraph);
                if (comType == null)
                    throw new NotSupportedException("DirectX (8.1 or higher) not installed?");
                comObj = Activator.CreateInstance(comType);
                graphBuilder = (IGraphBuilder)comObj; 
                // Clearing comObj once graphBuilder holds the object keeps the finally block from
                // releasing it.
                comObj = null;

                // Builds this graph by hand: add the source filter, load the file into it, then
                // render its first output pin (index 0) so the graph builder connects the rest.
                // The AddFilter and Load results are overwritten by Render's and never throw.
                if (MediaType == CommonType.MEDIA_TYPE.eMT_SYTEBEXDRM)
                {
                    comType = System.Type.GetTypeFromCLSID(Clsid.L544_MACSReaderMP3);
                    if (comType == null)
                        throw new NotSupportedException("DirectX (8.1 or higher) not installed?");
                    comObj = Activator.CreateInstance(comType);

                    IBaseFilter f = (IBaseFilter)comObj;
                    comObj = null;

                    iRetVal = graphBuilder.AddFilter(f, "SyteBex DRM Source Filter");

                    IFileSourceFilter fileSourceF = (IFileSourceFilter)f;
                    iRetVal = fileSourceF.Load(fileName, null);
                    Trace.WriteLine(fileName);


                    IPin p = DsFindPin.ByDirection(f, PinDirection.Output, 0);
                    iRetVal = graphBuilder.Render(p);
                    // AddFilter gave the graph its own reference, so the local pin and filter
                    // references can be released without removing the filter.
                    Marshal.ReleaseComObject(p);
                    p = null;

                    Marshal.ReleaseComObject(fileSourceF);
                    fileSourceF = null;
                    Marshal.ReleaseComObject(f);
                    f = null;
                }
                else
                {
                    iRetVal = graphBuilder.RenderFile(fileName, null);
                    // Turning a failed RenderFile into an exception sends control to the fallback
                    // graph in the catch block.
                    if (iRetVal < 0)
                    {
                        Marshal.ThrowExceptionForHR(iRetVal);
                    }
                }

                mediaPosition = (IMediaPosition)graphBuilder;
                // get_Duration reports the length in seconds as a double, for example 90.4 for a
                // ninety-second clip.
                mediaPosition.get_Duration(out fMediaLength);
                playTime = fMediaLength;

            }
            catch (Exception ex)
            {
                Trace.WriteLine(ex.Message);

                // Fallback path: a new graph with a source filter created from a fixed CLSID and
                // named after the file path, whose second output pin (index 1) is rendered.
                try
                {
                   
                    comType = System.Type.GetTypeFromCLSID(Clsid.FilterGraph);
                    if (comType == null)
                        throw new NotSupportedException("DirectX (8.1 or higher) not installed?");
                    comObj = Activator.CreateInstance(comType);
                    graphBuilder = (IGraphBuilder)comObj;
                    comObj = null;

                    comType = System.Type.GetTypeFromCLSID(new Guid("FD501041-8EBE-11CE-8183-00AA00577DA2"));
                    if (comType == null)
                        throw new NotSupportedException("DirectX (8.1 or higher) not installed?");
                    comObj = Activator.CreateInstance(comType);

                    IBaseFilter f = (IBaseFilter)comObj;
                    comObj = null;

                    iRetVal = graphBuilder.AddFilter(f, fileName);

                    IFileSourceFilter fileSourceF = (IFileSourceFilter)f;
                    iRetVal = fileSourceF.Load(fileName, null);
                    Trace.WriteLine(fileName);


                    IPin p = DsFindPin.ByDirection(f, PinDirection.Output, 1);
                    iRetVal = graphBuilder.Render(p);
                    Marshal.ReleaseComObject(p);
                    Marshal.ReleaseComObject(fileSourceF);
                    fileSourceF = null;
                    Marshal.ReleaseComObject(f);
                    f = null;

                    mediaPosition = (IMediaPosition)graphBuilder;
                    mediaPosition.get_Duration(out fMediaLength);
                    // Convert.ToInt64 rounds to a whole number of seconds with ties going to the
                    // even value, so 90.4 becomes 90, 90.5 becomes 90 and 90.6 becomes 91.
                    playTime = Convert.ToInt64(fMediaLength);

                }
                catch (Exception e1)
                {
                    Trace.WriteLine(e1.Message);
                    // When the fallback fails too, playTime is zero and the return value still
                    // depends on the HRESULT last stored in iRetVal.
                    playTime = 0.0;
                }
                
                
            }
            finally
            {
                // Releases a COM object only when an exception struck after CreateInstance but
                // before comObj was cleared.
                if (comObj != null)
                    Marshal.ReleaseComObject (comObj); comObj = null;
            }

            mediaPosition = null;
            Marshal.ReleaseComObject(graphBuilder);
            graphBuilder = null;

            // A negative last HRESULT overrides any duration already read: playTime is reset to
            // zero and the method reports failure.
            if (iRetVal < 0)
            {
                playTime = 0.0;
                return false;
            }

            return true;
        }
    }
}
