/*
 * Builds an IDeviceProfile from profile text or from a profile file. Text is first written to a
 * file and then parsed through the file path, and any failure on the text path yields null instead
 * of an exception.
 */
namespace Kies.Common.DeviceServiceLib.DeviceDataService.Phonebook
{
	using System.IO;
	using Kies.Interface.Device;

	/// <summary>
	/// Profile anaylzer...
	/// </summary>
	public abstract class PimsProfile: IPimsProfile
	{
		/// <summary>
		/// CreateDeviceProfileFromString
		/// </summary>
		/// <example>
		/// 	IDeviceProfile dp = PimsProfile.CreateDeviceProfileFromString(profileStr);
		/// </example>
		public static IDeviceProfile CreateDeviceProfileFromString(string profileString)
		{
            return CreateDeviceProfileFromString(profileString, string.Empty);
		}

        public static IDeviceProfile CreateDeviceProfileFromString(string profileString, string path)
        {
            IDeviceProfile deviceProfile;

            try
            {
                string filePath = path;

                // With no path given, a new temporary file is used and deleted after parsing; a
                // given path is overwritten and left on disk.
                if (string.IsNullOrEmpty(path))
                {
                    filePath = System.IO.Path.GetTempFileName();
                }

                StreamWriter sw = new StreamWriter(filePath, false);
                sw.WriteLine(profileString);
                sw.Close();

                deviceProfile = CreateDeviceProfileFromFile(filePath);

                if (string.IsNullOrEmpty(path))
                {
                    if (File.Exists(filePath))
                    {
                        File.Delete(filePath);
                    }
                }
            }
            catch
            {
                // Any failure while writing, parsing or deleting is swallowed here, so callers
                // must check the result for null.
                deviceProfile = null;
            }

            return deviceProfile;
        }
		/// <summary>
		/// CreateDeviceProfileFromFile
		/// </summary>
		/// <example>
		/// 	IDeviceProfile dp = PimsProfile.CreateDeviceProfileFromFile(profileFilePath);
		/// </example>
		public static IDeviceProfile CreateDeviceProfileFromFile(string filePath)
		{
			// A missing file returns null before parsing is tried; an existing file is parsed by
			// CalendarLocalService.
			if (!File.Exists(filePath))
			{
				return null;
			}

            return CalendarLocalService.GetDeviceProfileFromFile(filePath);
		}
	}
}
