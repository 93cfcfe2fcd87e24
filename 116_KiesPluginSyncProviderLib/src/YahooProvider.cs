/*
 * Connects a WebSyncProvider to Yahoo web services using OAuth 1.0: it obtains, refreshes and
 * probes access tokens, and it signs each outgoing request. Login starts a token flow only when no
 * token is held, choosing either the browser flow or a direct credential exchange, and reports the
 * outcome through actionResult. Token and secret are kept in the inherited AuthToken and
 * AuthTokenSecret, while the verifier, session handle and user GUID sit in static
 * Consumer.AuthInfo fields that every instance shares. Each request goes through a prepare call,
 * which fills in the URI and stores a signed Authorization header on yahooHttp just before that
 * request is sent.
 */
using System;
using System.Collections;
using System.Net;
using System.Diagnostics;
using System.Xml;
using System.Threading;
using System.Globalization;


using OAuth.Net.Common;
using OAuth.Net.Components;

using Kies.Plugin.SyncProviderLib.Yahoo.HttpWeb;
using Kies.Common.DeviceServiceLib.Interface.DeviceManagement;

namespace Kies.Plugin.SyncProviderLib
{
    public class YahooProvider : WebSyncProvider
    {
        /// <summary>
        /// Reads the static Consumer.AuthInfo, so every provider instance sees the same verifier.
        /// </summary>
        public string GetAuthVerifier
        {
            get
            {
                return Consumer.AuthInfo.Verifier;
            }
        }

        /// <summary>
        /// The host stores here the verifier the user got from the browser page. getAccessToken
        /// reads it immediately after the CAPTCHA_NEED callback, so it must be set before that
        /// callback returns.
        /// </summary>
        public string SetAuthVerifier
        {
            set
            {
                Consumer.AuthInfo.Verifier = value;
            }
        }

        /// <summary>
        /// The access token and its secret that SetAuthInfo restores (in that order) for the next
        /// sync.
        /// </summary>
        public string GetAuthToken
        {
            get
            {
                return this.AuthToken;
            }
        }

        public string GetAuthTokenSecret
        {
            get
            {
                return this.AuthTokenSecret;
            }
        }

        /// <summary>
        /// Comes from the last get_token response; refreshAccessToken sends it to renew the token.
        /// </summary>
        public string GetAuthSessionHandle
        {
            get
            {
                return Consumer.AuthInfo.SessionHandle;
            }
        }

        /// <summary>
        /// prepareCommon puts this value into the {0} slot of each request URI.
        /// </summary>
        public string GetAuthUserGuid
        {
            get
            {
                return Consumer.AuthInfo.UserGuid;
            }
        }

        /// <summary>
        /// Starts at "0" through LastAction; SetAuthInfo's fifth argument restores it.
        /// </summary>
        public string GetLastRevisionNumber
        {
            get
            {
                return this.lastAction.RevisionNumber;
            }
        }

        /// <summary>
        /// prepareCommon stores the signed Authorization header on this shared helper, so each
        /// prepare call must come just before the request it signs.
        /// </summary>
        protected YahooHttpWeb yahooHttp;
        protected readonly string ATTR_URI = "yahoo:uri";
        protected readonly string ATTR_CREATED = "yahoo:created";
        protected readonly string ATTR_UPDATED = "yahoo:updated";

        protected LastAction lastAction = new LastAction();
        
        /// <summary>
        /// Gives yahooHttp a back-reference to this provider. Unlike the other constructor, this
        /// one does not assign waitEvent.
        /// </summary>
        public YahooProvider() : base()
        {
            yahooHttp = new YahooHttpWeb();
            yahooHttp.provider = this;
        }

        public YahooProvider(Kies.Common.DeviceServiceLib.Interface.DeviceDataService.SYNC_DATASTORE datastore,
                                        Guid replicaId,
                                        string folderPath,
                                        string knowledgeFilePath,
                                        string metadataFilePath,
                                        string tickCountFilePath,
                                        IDeviceConnection connection) : base(datastore, replicaId, folderPath, knowledgeFilePath, metadataFilePath, tickCountFilePath, connection)
        {
            yahooHttp = new YahooHttpWeb();
            yahooHttp.provider = this;
            // Created unsignaled.
            waitEvent = new ManualResetEvent(false);            
        }

        ~YahooProvider()
        {
            if (yahooHttp != null)
            {
                yahooHttp = null;
            }
        }

        /// <summary>
        /// Restores state by position: 0 is the access token, 1 the token secret, 2 the session
        /// handle, 3 the user GUID and 4 the revision number. Extra entries are ignored and missing
        /// ones leave earlier values in place, so SetAuthInfo(t, s) replaces only the token pair.
        /// Entries 2 and 3 go to static fields and therefore affect every instance.
        /// </summary>
        public void SetAuthInfo(params string[] authInfo)
        {
            int index = 0;
            foreach (string piece in authInfo)
            {
                if (index == 0)
                {
                    this.AuthToken = piece;
                }
                else if (index == 1)
                {
                    this.AuthTokenSecret = piece;
                }
                else if (index == 2)
                {
                    Consumer.AuthInfo.SessionHandle = piece;
                }
                else if (index == 3)
                {
                    Consumer.AuthInfo.UserGuid = piece;
                }
                else if (index == 4)
                {
                    this.lastAction.RevisionNumber = piece;
                }
                index++;
            }
        }

        /// <summary>
        /// Runs OAuthFlow only when no access token is held, so restored tokens skip the network
        /// exchange. Success depends only on AuthToken being non-empty afterwards; in that case it
        /// records the credentials and raises LOGIN_OK.
        /// </summary>
        public override bool Login(string id, string password)
        {
            try
            {
                DebugLog("login..");

                if (string.IsNullOrEmpty(AuthToken))
                {
                    OAuthFlow(id, password);
                }

                if (!string.IsNullOrEmpty(AuthToken) && AuthToken.Length > 0)
                {
                    IsLogin = true;
                    LoginID = id;
                    LoginPwd = password;
                    DebugLog("login succeed.");

                    if (actionResult != null)
                    {
                        actionResult(DATASTORE_ACTION_RESULT_INDEX.LOGIN_OK, null);
                    }

                    return true;
                }

                DebugLog("login failed.");
            }
            catch (Exception e)
            {
                // A WebException first raises a connect or URL error result. Execution then falls
                // through to the end, so LOGIN_FAIL is raised as well. Any other exception
                // produces only LOGIN_FAIL.
                DebugLog(e.ToString());
                if (actionResult != null)
                {
                    WebException webException = e as WebException;
                    if (webException != null)
                    {
                        if (webException.Status == WebExceptionStatus.ConnectFailure)
                        {
                            actionResult(DATASTORE_ACTION_RESULT_INDEX.LOGIN_FAIL_CONNECT_ERROR, null);
                        }
                        else
                        {
                            actionResult(DATASTORE_ACTION_RESULT_INDEX.LOGIN_FAIL_URL_ERROR, null);
                        }
                    }

                }
            }

            if (actionResult != null)
            {
                actionResult(DATASTORE_ACTION_RESULT_INDEX.LOGIN_FAIL, null);
            }

            return false;
        }

        /// <summary>
        /// Makes at most two probe calls. If a failure's message contains token_expired, the token
        /// is refreshed before the second try; any other failure is retried once without a refresh.
        /// After two failures it returns without signalling anything, and it stops at the first
        /// success.
        /// </summary>
        protected void checkAuthExpired()
        {
            for (int i = 0; i < 2; i++)
            {
                try
                {
                    getUserStatus();
                }
                catch (Exception e)
                {
                    DebugLog(e.ToString());
                    if (e.Message.IndexOf("token_expired") != -1)
                    {
                        refreshAccessToken();
                    }
                    continue;
                }
                break;
            }
        }

        #region requester control
        /// <summary>
        /// checkAuthExpired treats any exception thrown from this request as a failed probe.
        /// </summary>
        protected void getUserStatus()
        {
            string uri = prepareGet("https://social.yahooapis.com/v1/user/{0}/profile/status");

            HttpWebResponse httpWebResponse = yahooHttp.GetRequest(uri);
            string str = yahooHttp.GetResonseToString(httpWebResponse);
        }

        /// <summary>
        /// Any exception clears AuthToken, which is what makes Login report failure. On the
        /// credential path, a false result from the request-token step stops the flow before the
        /// access-token step.
        /// </summary>
        private bool OAuthFlow(string id, string password)
        {
            DebugLog("OAuthFlow");

            try
            {
                // The browser path is taken only when both values are empty; an id with an empty
                // password goes down the credential path.
                if (string.IsNullOrEmpty(id)
                    && string.IsNullOrEmpty(password))
                {
                    // Browser flow: get a request token, let the user authorize it in the browser,
                    // then exchange it together with the verifier.
                    getRequestToken();
                    getUserRequestAuth();
                    getAccessToken();
                }
                else
                {
                    if (!getRequestToken_PART(id, password))
                    {
                        return false;
                    }
                    getAccessToken_PART();
                }
                return true;
            }
            catch (Exception e)
            {
                DebugLog(e.ToString());
            }

            AuthToken = null;

            return false;
        }

        /// <summary>
        /// Returns the current time in Unix seconds, formatted with the invariant culture, for use
        /// as oauth_timestamp.
        /// </summary>
        private string DateTimeString(DateTime dtConvert)
        {
            return UnixTime.ToUnixTime(DateTime.Now).ToString(CultureInfo.InvariantCulture);
        }

        /// <summary>
        /// Reads one value from a form-encoded body. It finds the first occurrence of key, skips
        /// one separator character, and reads up to the next &amp; or the end. Example: body
        /// "oauth_token=abc&amp;x=1" with key "oauth_token" gives nStart 0 and nEnd 15, so
        /// Substring(12, 3) returns "abc". An empty body, an empty key or a missing key returns an
        /// empty string.
        /// </summary>
        private string extractString(string body, string key)
        {
            if (string.IsNullOrEmpty(body)
                || string.IsNullOrEmpty(key))
            {
                return string.Empty;
            }

            int nStart = -1;
            int nEnd = -1;

            if ((nStart = body.IndexOf(key)) == -1)
            {
                return string.Empty;
            }

            if ((nEnd = body.IndexOf("&", nStart)) == -1)
            {
                nEnd = body.Length;
            }

            string ret = body.Substring(nStart + key.Length + 1, nEnd - nStart - (key.Length + 1));

            return ret;
        }

        /// <summary>
        /// Static members here are process-wide, so all providers share the same consumer
        /// credentials and AuthInfo.
        /// </summary>
        public class Consumer
        {
            public class AuthInfo
            {
                static public string Verifier;
                static public string SessionHandle;
                static public string UserGuid;
            }

            static public readonly string consumerKey = "YOUR_CONSUMER_KEY";
            static public readonly string consumerSecret = "YOUR_CONSUMER_SECRET";
            static public readonly string applicationID = "YOUR_APPLICATION_ID";
        }

        /// <summary>
        /// First leg of the browser flow. The PLAINTEXT signature is the consumer secret followed
        /// by %26 (an encoded &amp;) and an empty token secret, because no token exists yet. The
        /// callback value oob asks for an out-of-band verifier. The token and secret returned are
        /// stored for the next legs.
        /// </summary>
        private bool getRequestToken()
        {
            DebugLog("getRequestToken");

            Hashtable hashtable = new Hashtable();
            hashtable.Add("oauth_consumer_key", Consumer.consumerKey);
            hashtable.Add("oauth_nonce", Guid.NewGuid().ToString());
            hashtable.Add("oauth_signature_method", "PLAINTEXT");
            hashtable.Add("oauth_signature", Consumer.consumerSecret + "%26");
            hashtable.Add("oauth_timestamp", DateTimeString(DateTime.Now) );
            hashtable.Add("oauth_version", "1.0");
            hashtable.Add("xoauth_lang_pref", "ko-KR");
            hashtable.Add("oauth_callback", "oob");

            HttpWebResponse httpWebResponse = yahooHttp.PostRequest("https://api.login.yahoo.com/oauth/v2/get_request_token", hashtable);
            string str = yahooHttp.GetResonseToString(httpWebResponse);
            AuthToken = extractString(str, "oauth_token");
            AuthTokenSecret = extractString(str, "oauth_token_secret");
            string expires_in = extractString(str, "oauth_expires_in");
            string auth_url = extractString(str, "xoauth_request_auth_url");
            string callback = extractString(str, "oauth_callback_confirmed");

            return !string.IsNullOrEmpty(AuthToken);
        }

        /// <summary>
        /// Opens the authorization URL for the request token with Process.Start, which hands it to
        /// the system's default handler. It then raises CAPTCHA_NEED so the host can collect the
        /// verifier. The result reports only whether a verifier is present once the callback
        /// returns.
        /// </summary>
        private bool getUserRequestAuth()
        {
            DebugLog("getUserRequestAuth");
            string uri = string.Format("https://api.login.yahoo.com/oauth/v2/request_auth?oauth_token={0}", AuthToken);

            Process.Start(uri);

            if (actionResult != null)
            {
                actionResult(DATASTORE_ACTION_RESULT_INDEX.CAPTCHA_NEED, null);

                DebugLog(string.Format("Consumer.AuthInfo.Verifier={0}", string.IsNullOrEmpty(Consumer.AuthInfo.Verifier) ? "empty" : "set"));
            }

            return !string.IsNullOrEmpty(Consumer.AuthInfo.Verifier);
        }

        /// <summary>
        /// The signature now appends the request-token secret after %26. The verifier shows that
        /// the user authorized the request token. getToken replaces the request pair with the
        /// access pair.
        /// </summary>
        private bool getAccessToken()
        {
            DebugLog("getAccessToken");

            Hashtable hashtable = new Hashtable();
            hashtable.Add("oauth_consumer_key", Consumer.consumerKey);
            hashtable.Add("oauth_signature_method", "PLAINTEXT");
            hashtable.Add("oauth_nonce", Guid.NewGuid().ToString());
            hashtable.Add("oauth_signature", Consumer.consumerSecret + "%26" + AuthTokenSecret);
            hashtable.Add("oauth_timestamp", DateTimeString(DateTime.Now));
            hashtable.Add("oauth_verifier", Consumer.AuthInfo.Verifier);
            hashtable.Add("oauth_version", "1.0");
            hashtable.Add("oauth_token", AuthToken);
            
            getToken(hashtable);

            return !string.IsNullOrEmpty(AuthToken);
        }

        /// <summary>
        /// Credential path: posts the id and password to get a request token directly. Any response
        /// containing the text Error counts as failure.
        /// </summary>
        private bool getRequestToken_PART(string id, string password)
        {
            DebugLog("getRequestToken_PART");

            Hashtable hashtable = new Hashtable();
            hashtable.Add("oauth_consumer_key", Consumer.consumerKey);
            hashtable.Add("login", id);
            hashtable.Add("passwd", password);

            HttpWebResponse httpWebResponse = yahooHttp.PostRequest("https://login.yahoo.com/WSLogin/V1/get_auth_token", hashtable);
            string str = yahooHttp.GetResonseToString(httpWebResponse);
            if (str.IndexOf("Error") != -1)
            {
                DebugLog(str);
                return false;
            }
            AuthToken = extractString(str, "RequestToken");
            // Newlines are stripped because extractString stops only at & or at the end of the
            // body.
            AuthToken = AuthToken.Replace("\n", "");

            return !string.IsNullOrEmpty(AuthToken);
        }

        /// <summary>
        /// Turns the credential-path token into an access token. The signature carries no token
        /// secret and no verifier is sent.
        /// </summary>
        private bool getAccessToken_PART()
        {
            DebugLog("getAccessToken_PART");

            Hashtable hashtable = new Hashtable();
            hashtable.Add("oauth_consumer_key", Consumer.consumerKey);
            hashtable.Add("oauth_signature_method", "PLAINTEXT");
            hashtable.Add("oauth_nonce", Guid.NewGuid().ToString());
            hashtable.Add("oauth_signature", Consumer.consumerSecret + "%26");
            hashtable.Add("oauth_timestamp", DateTimeString(DateTime.Now));
            hashtable.Add("oauth_version", "1.0");
            hashtable.Add("oauth_token", AuthToken);

            getToken(hashtable);

            return !string.IsNullOrEmpty(AuthToken);
        }

        public bool refreshToken()
        {
            return refreshAccessToken();
        }

        /// <summary>
        /// Renews the access token using the stored session handle plus the current token and
        /// secret. Because getToken overwrites them, any field missing from the response is left
        /// empty.
        /// </summary>
        private bool refreshAccessToken()
        {
            DebugLog("refreshAccessToken");
            
            Hashtable hashtable = new Hashtable();
            hashtable.Add("oauth_nonce", Guid.NewGuid().ToString());
            hashtable.Add("oauth_consumer_key", Consumer.consumerKey);
            hashtable.Add("oauth_signature_method", "PLAINTEXT");
            hashtable.Add("oauth_signature", Consumer.consumerSecret + "%26" + AuthTokenSecret);
            hashtable.Add("oauth_timestamp", DateTimeString(DateTime.Now));
            hashtable.Add("oauth_version", "1.0");
            hashtable.Add("oauth_token", AuthToken);
            hashtable.Add("oauth_session_handle", Consumer.AuthInfo.SessionHandle);

            getToken(hashtable);

            return !string.IsNullOrEmpty(AuthToken);
        }

        /// <summary>
        /// Shared by all three access-token requests. Absent fields come back from extractString as
        /// empty strings, so the token, secret, session handle and GUID are all replaced on every
        /// call. The new token is also passed to yahooHttp through setAuthKey.
        /// </summary>
        private void getToken(Hashtable parameters)
        {
            DebugLog("getToken");

            HttpWebResponse httpWebResponse = yahooHttp.PostRequest("https://api.login.yahoo.com/oauth/v2/get_token", parameters);
            string str = yahooHttp.GetResonseToString(httpWebResponse);
            AuthToken = extractString(str, "oauth_token");
            yahooHttp.setAuthKey = AuthToken;
            AuthTokenSecret = extractString(str, "oauth_token_secret");
            Consumer.AuthInfo.SessionHandle = extractString(str, "oauth_session_handle");
            string expires_in = extractString(str, "oauth_expires_in");
            string authorization_expires_in = extractString(str, "oauth_authorization_expires_in");
            Consumer.AuthInfo.UserGuid = extractString(str, "xoauth_yahoo_guid");
        }

        /// <summary>
        /// Fetches the GUID only when none is cached. A response is accepted only when its root
        /// element is named guid; any other response leaves UserGuid unchanged.
        /// </summary>
        protected void getUserGUID()
        {
            if (!string.IsNullOrEmpty(Consumer.AuthInfo.UserGuid))
            {
                //already get yahoo GUID
                return;
            }

            DebugLog("getUserGUID");

            // This URI has no {0}, so the formatting in prepareCommon leaves it unchanged.
            string uri = prepareGet("https://social.yahooapis.com/v1/me/guid");
            HttpWebResponse httpWebResponse = yahooHttp.GetRequest(uri);
            XmlDocument xml = yahooHttp.GetResponseToXML(httpWebResponse);
            if (xml != null)
            {
                XmlElement root = xml.DocumentElement;
                if (root.Name == "guid")
                {
                    Consumer.AuthInfo.UserGuid = root.InnerText;
                    DebugLog(string.Format("getUserGUID={0}", string.IsNullOrEmpty(Consumer.AuthInfo.UserGuid) ? "fail!!" : "success!!"));
                }
            }
        }

        protected string prepareGet(string uri)
        {
            return prepareCommon("GET", uri);
        }

        protected string preparePost(string uri)
        {
            return prepareCommon("POST", uri);
        }

        protected string prepareDelete(string uri)
        {
            return prepareCommon("DELETE", uri);
        }

        protected string preparePut(string uri)
        {
            return prepareCommon("PUT", uri);
        }

        /// <summary>
        /// Puts the user GUID in place of {0}; for example, .../v1/user/{0}/profile/status becomes
        /// .../v1/user/&lt;guid&gt;/profile/status. For every method except PUT, yahooHttp may
        /// rewrite fullUri to add its default query parameters. The header is built after that
        /// because the query parameters are part of the signature, so the caller must request
        /// exactly the URI returned here.
        /// </summary>
        protected string prepareCommon(string type, string uri)
        {
            string fullUri = string.Format(uri, Consumer.AuthInfo.UserGuid);

            Hashtable getParams = null;

            if (type != "PUT")
            {
                yahooHttp.GetUriWithDefaultParams(fullUri, ref fullUri, ref getParams);
            }

            yahooHttp.setAuthorization_header = getAuthorizationHeader(type, fullUri);

            return fullUri;
        }
        #endregion

        #region 올바른 oauth헤더값 생성..
        /// <summary>
        /// Builds an OAuth 1.0 HMAC-SHA1 Authorization header. The stored token is percent-decoded
        /// first, and Realm carries the full URI including its query.
        /// </summary>
        protected string getAuthorizationHeader(string type, string fulluri)
        {
            Uri uri = new Uri(fulluri);
            int ut = UnixTime.ToUnixTime(DateTime.Now);
            string useTokenParam = Rfc3986.Decode(AuthToken);

            OAuthParameters parms = new OAuthParameters
            {
                SignatureMethod = "HMAC-SHA1",
                Version = "1.0",
                ConsumerKey = Consumer.consumerKey,
                Timestamp = ut.ToString(CultureInfo.InvariantCulture),
                Nonce = new GuidNonceProvider().GenerateNonce(ut),
                Token = useTokenParam,
                Realm = uri.ToString()
            };

            UriBuilder u = new UriBuilder(uri);

            // The query parameters move into the signed parameter set and are removed from the
            // base URI. The OAuth signature base string takes the URI without its query and lists
            // the parameters separately.
            if (!string.IsNullOrEmpty(uri.Query))
            {
                parms.AdditionalParameters.Add(Rfc3986.SplitAndDecode(uri.Query.Substring(1)));
                u.Query = null;
            }

            string signatureBase = SignatureBase.Create(type, u.Uri, parms);
            HmacSha1SigningProvider test = new HmacSha1SigningProvider();

            // The signing key combines the consumer secret and the token secret.
            parms.Signature = test.ComputeSignature(signatureBase, Consumer.consumerSecret, AuthTokenSecret);

            return parms.ToHeaderFormat();

        }
        #endregion

        /// <summary>
        /// RevisionNumber starts at "0" and Modified at the time of construction. The provider
        /// exposes RevisionNumber through GetLastRevisionNumber and overwrites it from SetAuthInfo.
        /// </summary>
        public class LastAction
        {
            public string Operate;
            public string Uri;
            public string GroupName;
            public string RevisionNumber;
            public DateTime Modified;

            public LastAction()
            {
                RevisionNumber = "0";
                Modified = DateTime.Now;
            }
        }
    }
}
