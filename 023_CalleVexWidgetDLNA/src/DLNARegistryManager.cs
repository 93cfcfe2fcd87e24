using Microsoft.Win32;
using CalleVex.Common.Util;

namespace CalleVex.Widget.DLNA
{
    internal class DLNARegistryManager
    {   
        /// <summary>
        /// Every setting below is stored under this widget's own key, so keys are named relative to
        /// it.
        /// </summary>
        private const string RegMainPath = "\\Widgets\\CalleVex.Widget.DLNA.DLNAWidget";

        /// <summary>
        /// 초기 Wizard Completed 여부를 확인한다.
        /// </summary>
        /// <returns></returns>
        public static bool IsWizardCompleted()
        {
            return RegistryManager.IsDLNAWizardCompleted(RegMainPath);
        }

        /// <summary>
        /// Wizard Completed 상태를 셋팅 한다.
        /// <param name="isCompleted"></param>
        /// </summary>
        public static void SetWizardCompleted(bool isCompleted)
        {
            RegistryManager.SetDLNAWizardCompleted(isCompleted, RegMainPath);
        }

        /// <summary>
        /// DLNA Reg 값을을 조회한다.
        /// <param name="type"></param>
        /// </summary>
        public static string GetDLNADefaultFolder(string type)
        {
            return RegistryManager.GetDLNADefaultFolder(RegMainPath, type);
        }

        /// <summary>
        /// DLNA Reg 값을을 설정 한다.
        /// <param name="type"></param>
        /// <param name="name"></param>
        /// </summary>
        public static void SetDLNADefaultFolder(string type, string name)
        {
            RegistryManager.SetDLNADefaultFolder(RegMainPath, type, name);
        }

        /// <summary>
        /// DLNA 서비스 상태를 가져온다.
        /// <param name="type"></param>
        /// <param name="defaultValue"></param>
        /// </summary>
        public static bool GetServiceState(string type, object defaultValue)
        {
            return RegistryManager.GetDLNAState(RegMainPath, type, defaultValue);
        }

        /// <summary>
        /// DLNA 서비스 상태를 Run 시킨다.
        /// <param name="type"></param>
        /// <param name="state"></param>
        /// </summary>
        public static void SetServiceState(string type, bool state)
        {
            RegistryManager.SetDLNAState(RegMainPath, type, state);
        }
    }
}
