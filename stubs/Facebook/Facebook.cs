// Stand-in for the Facebook developer toolkit: a sign-in service, not rebuilt. The desktop
// session's login never gets a session key, so the program stays signed out and uploads nothing.
using System;
using System.Collections.Generic;
using System.IO;
using Facebook.Schema;
using Facebook.Schema.Enums;
using Facebook.Session;

namespace Facebook.Schema.Enums
{
    public enum ExtendedPermissions
    {
        offline_access,
        user_photos,
        publish_stream,
        read_stream,
        status_update
    }
}

namespace Facebook.Schema
{
    public class photo
    {
        public string link { get; set; }
    }
}

namespace Facebook.Session
{
    public class DesktopSession
    {
        /// <summary>
        /// The toolkit's DesktopSession.Login opens a sign-in window and stores the session key and
        /// secret it gets back. Here Login returns at once without showing anything, so both
        /// properties stay null.
        /// </summary>
        public DesktopSession(string appKey, string sessionKey, string sessionSecret, bool useSessionSecret, List<ExtendedPermissions> permissions)
        {
        }

        public string SessionKey { get; private set; }

        public string SessionSecret { get; private set; }

        public void Login()
        {
        }

        public void Logout()
        {
            SessionKey = null;
            SessionSecret = null;
        }
    }
}

namespace Facebook.BindingHelper
{
    public class BindingManager
    {
    }
}

namespace Facebook.Rest
{
    public delegate void WriteStreamProgress(string fileName, int total, int current, bool complete);

    public class Api
    {
        public Api(DesktopSession session)
        {
            Photos = new Photos();
        }

        public Photos Photos { get; private set; }
    }

    public class Photos
    {
        public photo Upload(string albumId, string caption, FileInfo file, long userId, WriteStreamProgress progress)
        {
            throw new InvalidOperationException("not signed in");
        }
    }
}
