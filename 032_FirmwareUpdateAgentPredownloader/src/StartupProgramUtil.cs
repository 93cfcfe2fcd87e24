/*
 * Manages one autostart entry under the current user's Windows Run registry key. Registering
 * writes a name-to-path value, checking reads it back and compares it, and unregistering deletes
 * it.
 */
using Microsoft.Win32;

namespace FirmwareUpdate.Agent.Predownloader
{
    class StartupProgramUtil
    {
        private const string RUN_LOCATION = @"Software\Microsoft\Windows\CurrentVersion\Run";

        /// <summary>
        /// 指定されたキーで始動プログラムの登録を行います。
        /// キー名を登録する場合は、アセンブリロケーションは""でよい。
        /// </summary>
        /// <param name="keyName">登録キー名。</param>
        /// <param name="assemblyLocation">登録するアセンブリロケーション。</param>
        public static void RegisterStartupProgram(string keyName, string assemblyLocation)
        {
            // CreateSubKey opens the key, or creates it if it is missing, and overwrites any value
            // already stored under the same name.
            var key = Registry.CurrentUser.CreateSubKey(RUN_LOCATION);
            key.SetValue(keyName, assemblyLocation);
        }

        /// <summary>
        /// 指定されたキーと指定されたアセンブリロケーションの始動プログラムの登録が
        /// 既に行われているか判定します。
        /// </summary>
        /// <param name="keyName">判定キー名。</param>
        /// <param name="assemblyLocation">判定するアセンブリロケーション。</param>
        public static bool IsRegisteredStartupProgram(string keyName, string assemblyLocation)
        {
            var key = Registry.CurrentUser.OpenSubKey(RUN_LOCATION);
            if (key == null)
            {
                return false;
            }

            string registedPath = (string)key.GetValue(keyName);
            if (registedPath == null)
            {
                return false;
            }

            // The comparison is exact and case-sensitive, so a path differing only in casing
            // counts as not registered.
            return registedPath == assemblyLocation;
        }

        /// <summary>
        /// 指定されたキー名での始動プログラムの設定を解除します。
        /// </summary>
        /// <param name="keyName">解除するキー名。</param>
        public static void UnRegisterStartupProgram(string keyName)
        {
            var key = Registry.CurrentUser.CreateSubKey(RUN_LOCATION);
            // DeleteValue throws ArgumentException when no value with this name exists.
            key.DeleteValue(keyName);
        }
    }
}
