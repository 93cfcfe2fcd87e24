/*
 * P/Invoke declarations for the native face engine, each loaded from the same relative library
 * path.
 */
using System;
using System.Windows.Interop;
using System.Windows;
using System.Runtime.InteropServices;

namespace Kies.Plugin.PhotoManager
{
	public class FaceEngineInterface
	{
        private const string DllPath = "..\\..\\External\\FaceModules\\FaceEngineWrap.dll";

        /// <summary>
        /// FaceDetectVM places every detection between these two calls.
        /// </summary>
        [DllImport("..\\..\\External\\FaceModules\\FaceEngineWrap.dll", EntryPoint = "Face_InitFaceEngine")]
        public static extern int Face_InitFaceEngine();
        [DllImport("..\\..\\External\\FaceModules\\FaceEngineWrap.dll", EntryPoint = "Face_DelnitFaceEngine")]
        public static extern int Face_DelnitFaceEngine();

		[DllImport("..\\..\\External\\FaceModules\\FaceEngineWrap.dll", EntryPoint = "Face_GetFtsExVecLength")]
		public static extern int Face_GetFtsExVecLength();

		/// <summary>
		/// pY is an 8-bit grayscale buffer of width by height. FaceDetectVM treats a positive
		/// return as a found face, and faceRc, eyeRc and validFace are written through the refs.
		/// </summary>
		[DllImport("..\\..\\External\\FaceModules\\FaceEngineWrap.dll", EntryPoint = "Face_GetDetectFaceEye4D")]
		public static extern int Face_GetDetectFaceEye4D(IntPtr pY, int width, int height, int bIncludingEye, ref FACE_ROI faceRc, ref EYE_ROI eyeRc, ref int validFace);

		/// <summary>
		/// Returns a pointer to Face_GetFtsExVecLength ints, which the caller copies out.
		/// </summary>
		[DllImport("..\\..\\External\\FaceModules\\FaceEngineWrap.dll", EntryPoint = "Face_FtsExGetFeatureVector")]
		public static extern IntPtr Face_FtsExGetFeatureVector(IntPtr pY, int width, int height, int nFaceIndex);

		/// <summary>
		/// Takes two unmanaged int vectors and returns a 64-bit comparison score.
		/// </summary>
		[DllImport("..\\..\\External\\FaceModules\\FaceEngineWrap.dll", EntryPoint = "Face_FtsExCompareFeatureVector")]
		public static extern Int64 Face_FtsExCompareFeatureVector(IntPtr enroll, IntPtr test);
	}
}
