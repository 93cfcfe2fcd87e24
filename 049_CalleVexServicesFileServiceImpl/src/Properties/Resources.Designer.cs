namespace CalleVex.Services.FileServiceImpl.Properties {
    /// <summary>
    ///   The string table of the file service (Resources.resx).
    /// </summary>
    internal class Resources {

        private static global::System.Resources.ResourceManager resourceMan;

        internal static global::System.Resources.ResourceManager ResourceManager {
            get {
                if (object.ReferenceEquals(resourceMan, null)) {
                    resourceMan = new global::System.Resources.ResourceManager("CalleVex.Services.FileServiceImpl.Properties.Resources", typeof(Resources).Assembly);
                }
                return resourceMan;
            }
        }

        internal static string Log_InvalidConnectID {
            get {
                return ResourceManager.GetString("Log_InvalidConnectID");
            }
        }
    }
}
