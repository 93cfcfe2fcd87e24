/*
 * Helpers of the logger: screen capture, collecting Kies info files into the temp folder, and
 * maintenance of Kies data files. Start creates the temp folder and, for a standalone run, writes
 * the log registry values. End deletes the temp folder with everything collected. The data-file
 * helpers build their paths under Path.KiesDataPath and can report the path or result in a message
 * box.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.IO;
using System.Windows.Forms;
using ICSharpCode.SharpZipLib.Zip;

namespace KiesLogger_CoreLibrary
{
    public class KiesLoggerZip : FastZip
    {
    }

    public static class ScreenCapture
    {
        public static Bitmap Capture()
        {
            // Only the primary screen is captured; the returned bitmap is not disposed here, so
            // the caller owns it.
            Rectangle bounds = Screen.PrimaryScreen.Bounds;
            Bitmap bitmap = new Bitmap(bounds.Width, bounds.Height);

            using (Graphics g = Graphics.FromImage(bitmap))
            {
                g.CopyFromScreen(bounds.Location, Point.Empty, bounds.Size);
            }

            return bitmap;
        }
    }

    public static class KiesInfoCollector
    {
        public static List<KiesInfoFile> KiesInfoFiles
        {
            get
            {
                // Every read builds a new list with new file objects, so paths are worked out
                // again each time.
                List<KiesInfoFile> ret = new List<KiesInfoFile>();
                ret.Add(new ComputerEnviromentFile());
                ret.Add(new PhonebookMemDBFile());
                ret.Add(new GroupMemDBFilePath());
                ret.Add(new GroupJoinMemDBFile());
                return ret;
            }
        }

        /// <summary>
        /// Copies every file that exists and is not written to the temp folder already into the
        /// folder that is zipped on save.
        /// </summary>
        public static void CopyKiesInfoFilesTo()
        {
            foreach (KiesInfoFile infoFile in KiesInfoFiles)
            {
                string filePath = infoFile.FilePath;

                // Entries without a path are skipped. The copy overwrites, so two files with the
                // same name end up as one copy, the last one written.
                if (filePath != null && !infoFile.IsFileInTempDirectoryAlready)
                    File.Copy(filePath, string.Format("{0}\\{1}", Path.TempSaveDirectoryPath, System.IO.Path.GetFileName(filePath)), true);
            }
        }
    }

    public static class KiesLoggerHelper
    {
        public static bool IsKoreanOS
        {
            // Only a culture whose English name is exactly "Korean (Korea)" counts; any other name
            // gives false.
            get { return System.Globalization.CultureInfo.CurrentCulture.EnglishName == "Korean (Korea)"; }
        }

        /// <summary>
        /// A standalone launch sets the log options in the registry itself; Kies sets them before
        /// it starts the logger.
        /// </summary>
        public static void Start(bool isStandalone)
        {
            // CreateDirectory does nothing when the folder already exists.
            Directory.CreateDirectory(Path._tempDirectoryPath);

            if (isStandalone)
                RegistrySetter.SettingRegistryValue(RegistryPath.RegistryInfoDic);
        }

        /// <summary>
        /// Removes what was collected and never saved; a locked file is left behind.
        /// </summary>
        public static void End()
        {
            try
            {
                // Only IOException is swallowed; any other exception from the delete reaches the
                // caller.
                if (Directory.Exists(Path._tempDirectoryPath))
                    Directory.Delete(Path._tempDirectoryPath, true);
            }
            catch (IOException)
            {
            }
        }

        public static void DeleteRegistryInfo()
        {
            RegistrySetter.DeleteRegistryValue(RegistryPath.RegistryInfoDic);
        }

        public static void CheckWhatRolesAre(string programName)
        {
            // Reads the whole environment file and shows it under the program name; a missing file
            // throws.
            MessageBox.Show(File.ReadAllText(new ComputerEnviromentFile().FilePath), programName);
        }

        public static void DeleteMSDBFile(bool showMessage)
        {
            DeleteFile(Path.KiesDataPath + @"\MSDB.db", showMessage);
        }

        public static void DeleteThumbNailFolder(bool showMessage)
        {
            string folder = Path.KiesDataPath + @"\ThumbNail";

            if (Directory.Exists(folder))
                Directory.Delete(folder, true);

            // The folder path is shown whether or not the folder existed.
            if (showMessage)
                MessageBox.Show(folder, "KiesLogger");
        }

        /// <summary>
        /// The model DB can be used when it can be opened for exclusive access.
        /// </summary>
        public static bool CheckCanUseModelDB(bool showMessage)
        {
            string modelDBPath = Path.KiesDataPath + @"\ModelDB.db";
            bool canUse = true;

            try
            {
                // A missing file is never opened, so it counts as usable. An exclusive open throws
                // IOException while another handle holds the file, and the stream closes at once.
                if (File.Exists(modelDBPath))
                    using (new FileStream(modelDBPath, FileMode.Open, FileAccess.ReadWrite, FileShare.None)) { }
            }
            catch (IOException)
            {
                canUse = false;
            }

            if (showMessage)
                MessageBox.Show(canUse ? "ModelDB is not used by anything." : "ModelDB is used by something now.", "KiesLogger");

            return canUse;
        }

        /// <summary>
        /// Deletes the file only if it exists; with showMessage the path is shown either way.
        /// </summary>
        private static void DeleteFile(string filePath, bool showMessage)
        {
            if (File.Exists(filePath))
                File.Delete(filePath);

            if (showMessage)
                MessageBox.Show(filePath, "KiesLogger");
        }
    }
}
