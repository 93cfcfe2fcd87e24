/*
 * Writes or removes a fixed set of registry values, chosen by a true/false command-line argument,
 * and relaunches itself elevated when it lacks administrator rights. Main first loads the
 * localized console text. It then resolves its own executable path so that RunElevated can start
 * the program again with the same argument. In setting mode the run does nothing further when
 * every value already matches; otherwise it gets administrator rights, ends a running target
 * process and writes all values. In removal mode it always gets rights and ends the process, then
 * deletes the values. Any exception is shown in a message box rather than escaping.
 */
using Microsoft.Win32;
using System;
using System.IO;
using System.Reflection;
using System.Security.Principal;
using System.Diagnostics;
using System.Windows.Forms;
using System.Globalization;

namespace KiesLogger_RegistrySetting
{
    class Program
    {
        static string askRestart;
        static string completeSetting;
        static string nowSetting;
        static string successMassage;
        static string restartKiesMessage;
        static string closeKiesMessage;
        static string thisProgramAddress;
        static string kiesRestartMessage;
        static string nowDelete;
        static string completeDelete;
        static string failMessage;

        static void Main(string[] args)
        {
            try
            {
                // Must run first, because every message printed or shown below comes from the
                // fields filled here.
                SetMassage();

                string[] parameters = Environment.GetCommandLineArgs();

                bool isRegistrySetting = true;

                // GetCommandLineArgs puts the executable path at index 0, which CheckProgramPath
                // later uses for relaunching.
                string getPath = parameters.Length > 0 ? parameters[0] : null;
                // Boolean.TryParse accepts "True" or "false" in any case. With no second argument,
                // isConvertable stays true and isRegistrySetting keeps its initial true, so the
                // values are set.
                bool isConvertable = parameters.Length > 1 ? Boolean.TryParse(parameters[1], out isRegistrySetting) : true;

                if(isConvertable == false)
                {
                    MessageBox.Show(failMessage);
                }
                Console.WriteLine(getPath);
                Console.WriteLine(string.Format("RegistrySetting? : {0}", isRegistrySetting));

                // Has to come before any administrator check, because RunElevated relaunches from
                // the path stored here.
                CheckProgramPath(getPath);


                if (isRegistrySetting == true)
                {
                    // When every value already matches, the run skips elevation, process shutdown
                    // and writing, and goes straight to the success message.
                    if (!RegistrySetter.CheckRegistryValue(RegistryPath.RegistryInfoDic))
                    {
                        // Without administrator rights, an elevated copy has been started if the
                        // path was found, and this instance stops so that copy does the work.
                        if (!ChcekIsAdministrator(isRegistrySetting))
                        {
                            return;
                        }

                        bool needToRestartKies = IsRunningKiesProgramAlready();
                        #region setting
                        Console.WriteLine(nowSetting);
                        RegistrySetter.SettingRegistryValue(RegistryPath.RegistryInfoDic);
                        Console.WriteLine(completeSetting);
                        #endregion
                    }
                }
                else
                {

                    // Removal skips the comparison and always requires administrator rights.
                    if (!ChcekIsAdministrator(isRegistrySetting))
                    {
                        return;
                    }

                    bool needToRestartKies = IsRunningKiesProgramAlready();

                    Console.WriteLine(nowDelete);
                    RegistrySetter.DeleteRegistryValue(RegistryPath.RegistryInfoDic);
                    Console.WriteLine(completeDelete);
                }

                Console.WriteLine(successMassage);
            }
            catch(Exception ex)
            {
                // Catches anything thrown by the steps above, including registry access errors,
                // and shows the full exception text.
                MessageBox.Show(string.Format("Unhandled Error occur : {0}", ex.ToString()), "Unhandled Error occur");
            }
        }

        /// <summary>
        /// Returns true when the current Windows identity is in the built-in Administrators role.
        /// Otherwise it calls RunElevated with the same mode flag and returns false, so the caller
        /// exits.
        /// </summary>
        static bool ChcekIsAdministrator(bool arg)
        {
            WindowsPrincipal winPrin = new WindowsPrincipal(WindowsIdentity.GetCurrent());

            bool result = winPrin.IsInRole(WindowsBuiltInRole.Administrator);
            if (result == false)
            {
                RunElevated(arg);
                return false;
            }
            else
                return true;
        }
        /// <summary>
        /// When no path was given, falls back to a file named after the assembly inside a
        /// KiesLogger_TempFiles folder under the temp directory.
        /// </summary>
        static void CheckProgramPath(string argPath)
        {
            string program_path = string.IsNullOrEmpty(argPath) ? Path.GetTempPath() + "KiesLogger_TempFiles\\"
                + Assembly.GetExecutingAssembly().GetName().Name : argPath;

            // A path that does not exist leaves thisProgramAddress null, and RunElevated then
            // starts nothing.
            thisProgramAddress = File.Exists(program_path) ? program_path : null;

        }

        static void SetMassage()
        {
            // Only the culture whose English name is exactly "Korean (Korea)" gets the Korean
            // texts; every other culture gets English.
            if(CultureInfo.CurrentCulture.EnglishName.Equals("Korean (Korea)"))
            {
                closeKiesMessage = "실행되어있는 Kies가 종료됩니다.";
                nowSetting = "필요한Registry값을 등록합니다.";
                completeSetting = "필요한 RegistryKey설정이 완료되었습니다";
                restartKiesMessage = "Kies를 다시 실행합니다.";

                successMassage = "성공!!";
                nowDelete = "설정된 Registry값을 제거합니다.";
                completeDelete = "설정된 RegistryKey 삭제가 완료되었습니다.";
                failMessage = "문제발생, 담당자에게 문의주세요.";
            }
            else
            {
                closeKiesMessage = "Running kies Program will be closed For registry Setting";
                nowSetting = "Now Start to Set Registrys for Collecting log..";
                completeSetting = "Registry setting is Complete!!";
                restartKiesMessage ="Kies Program will Restart";

                successMassage = "Success!!";
                nowDelete = "Now Start to Delete Registrys which i set before";
                completeDelete = "Deleting Registry is Complete!!";
                failMessage = "Error occurs, please tell the developer this.";
            }
        }
        private static void RunElevated(bool arg)
        {
            if (thisProgramAddress != null)
            {
                ProcessStartInfo processInfo = new ProcessStartInfo();
                // The "runas" verb asks Windows to start the program elevated, which normally
                // brings up a UAC prompt.
                processInfo.Verb = "runas";
                processInfo.FileName = thisProgramAddress;

                // The flag becomes "True" or "False", which Main reads back with Boolean.TryParse,
                // so the elevated copy runs in the same mode.
                processInfo.Arguments = string.Format("{0}", arg);
                Process.Start(processInfo);
            }
        }



        public static void RestartKiesProgram(bool needToRestartKies)
        {
            if (needToRestartKies == true)
            {
                Console.WriteLine(restartKiesMessage);
                ProcessStartInfo processInfo = new ProcessStartInfo();
                // The executable path is built from the install path that GetKiesInstallPath reads
                // from the current user's hive.
                processInfo.FileName = RegistrySetter.GetKiesInstallPath() + @"\Kies.exe";

                Process.Start(processInfo);
            }
        }

        /// <summary>
        /// Scans all local processes and kills the first one whose upper-cased name matches either
        /// target name. Returns true when such a process was found.
        /// </summary>
        public static bool IsRunningKiesProgramAlready()
        {
            bool isAlreadyRunning = false;
            Process[] localProcessArray = Process.GetProcesses();

            foreach (Process tempProcess in localProcessArray)
            {
                if (tempProcess.ProcessName.ToUpper() == "CALLEVEX.MAINSTAGE" ||
                    tempProcess.ProcessName.ToUpper() == "KIES")
                {
                    Console.WriteLine();
                    Console.WriteLine(closeKiesMessage);
                    isAlreadyRunning = true;
                    tempProcess.Kill();
                    // Stops after the first match, so each call kills at most one process.
                    break;
                }
            }
            return isAlreadyRunning;
        }
    }
}
