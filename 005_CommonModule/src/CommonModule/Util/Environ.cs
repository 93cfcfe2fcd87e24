namespace CommonModule.Util
{
    /// <summary>
    /// Which program hosts the common dialogs, and the registry keys (under HKEY_CURRENT_USER)
    /// where each keeps its settings, such as its language.
    /// </summary>
    public static class Environ
    {
        public enum RUNNING_PROGRAM
        {
            KIES,
            EZUPDATER
        }

        public const string FUS_REG_KIES_PROG_INSTALL_PATH = @"Software\Quavilor\Kies2.0";
        public const string FUS_REG_EZUPDTR_INSTALL_PATH = @"Software\Quavilor\FUS";

        /// <summary>
        /// Set by the program at its start; Kies unless the updater says otherwise.
        /// </summary>
        public static RUNNING_PROGRAM ProgramUsingAgent = RUNNING_PROGRAM.KIES;
    }
}
