using System;

namespace CalleVex.Widget.DLNA
{
    /// <summary>
    /// Shared UPnP/DLNA limits, message type codes and return values. Groups are plain int
    /// constants, so values must stay distinct only within their own group; types 11-15, 21, 31-37,
    /// 41-42 and 51 are spaced by tens per protocol family.
    /// </summary>
    public class Upnp
    {
        public const int UPNP_APP_SVC_PORT = 6355;
        public const int MAX_CONCUR_NOTIF_PORT = 10;
        //For Device Filtering
        public const int UPNP_ACL_IP_ADDR_STR_LEN = 16;
        /// <summary>
        /// Sizes include the terminating character: 17 chars of a colon-separated MAC plus one
        /// gives 18.
        /// </summary>
        public const int UPNP_ACL_MAC_ADDR_STR_LEN = 18;
        public const int UPNP_ACL_DEV_NAME_STR_LEN = 31;
        public const string UPNP_ACL_UNKNOWN_DEV_STR = "unknown device";
        public const string UPNP_ACL_QUAVILOR_DEV_STR = "Quavilor";
        public const string DLNACPVERSION = "1.50";
        /// <summary>
        /// 50 * 1024 = 51200 bytes for a whole XML description file.
        /// </summary>
        public const int MAX_XMLFILE_SIZE = (50 * 1024);
        public const int MAX_URL_LEN = 256;
        public const int MAX_UDN_LEN = 256;
        public const int MAX_FNAME_LEN = 64;
        public const int MAX_DEVICETYPE_LEN = 128;
        public const int MAXLINE = 1024;
        public const int NAME_SIZE = 128;
        public const int MAX_SSDP_NUM = 5;
        /*!
         * \brief
         * The max size of SOAP message
         */
        public const int SOAP_MSG_SIZE = (1024 * 20) + (1024);
        /// <summary>
        /// Responses get 200 KB, far more than requests (SOAP_MSG_SIZE is 20 KB + 1 KB = 21504),
        /// since browse results can be large.
        /// </summary>
        public const int SOAP_RESP_MSG_SIZE = 200 * 1024;
        public const int SSDP_MSG_SIZE = (3072);
        public const int GENA_MSG_SIZE = (20 * 1024);
        /// <summary>
        /// Standard SSDP multicast port; discovery messages are exchanged on it.
        /// </summary>
        public const int MULTICAST_PORT = 1900;
        public const int DLNA_PORT_BIND_TRY_MAX_NUM = 100;

        //For SSDP Type
        public const int SSDP_ALIVE = 0;
        public const int SSDP_BYEBYE = 1;
        public const int SSDP_RESPONSE = 2;
        public const int SSDP_DISCOVER = 3;

        // for HTTP_Iterate Error Code
        public const int ERROR_TYPE_400 = 1;
        public const int ERROR_TYPE_412 = 2;
        public const int ERROR_TYPE_500 = 3;
        public const int ERROR_TYPE_414 = 4;
        /*
         * Return Value
         */
        public const int UPNP_E_SUCCESS = 0;
        /// <summary>
        /// Negative values are errors, zero is success; UPNP_OK below uses 1 for success instead,
        /// so the two conventions must not be mixed when testing results.
        /// </summary>
        public const int UPNP_E_INVALID_URL = -108;

        /* Invalid action: returned by ActionReceived() methods,
           if the action name cannot be resolved. */
        public const int UPNP_E_INVALID_ACTION = -115;
        /// <summary>
        /// Shares the value -1 with STERROR.
        /// </summary>
        public const int UPNP_E_NOT_AVAILABLE = -1;

        /*!< Return value - Success. */
        public const int UPNP_OK = 1;

        /*!< Return value - Failure. */
        public const int STERROR = (-1);

        /*!
         * \brief
         * The SSDP message is notification
         */
        public const int NOTIFY = 11;

        /*!
         * \brief
         * The SSDP message is search
         */
        public const int M_SEARCH = 12;

        /*!
         * \brief
         * The SSDP message is search response
         */
        public const int MSEARCH_RESPONSE = 13;

        /*!
         * \brief
         * The SSDP message is search error response
         */
        public const int MSEARCH_ERROR_RESPONSE = 14;

        public const int RESEARCHDEVICE = 15;

        /*!
         * \brief
         * The type of thread is a expiration timeout event type
         */
        public const int CD_EXPIRATION_TIMEOUT_TYPE = 21;

        /*!
         * \brief
         * The GENA message is subscribe
         */
        public const int SUBSCRIBE_TYPE = 31;

        /*!
         * \brief
         * The GENA message is un-subscribe
         */
        public const int UNSUBSCRIBE_TYPE = 32;

        /*!
         * \brief
         * The GENA message is renew
         */
        public const int RENEW_TYPE = 33;

        /*!
         * \brief
         * The GENA message is initial event
         */
        public const int INITIAL_EVENT = 34;

        /*!
         * \brief
         * The type of thread is a subscription timeout event type
         */
        public const int SUBSC_TIMEOUT_TYPE = 35;

        /*!
         * \brief
         * The type of thread is a moderated state check event type
         */
        public const int MODERATED_STATE_CHECK = 36;

        /*!
         * \brief
         * The GENA message is a content directory control event
         */
        public const int CD_CONTROL_EVENT = 37;

        /*!
         * \brief
         * The SOAP message is query
         */
        public const int CONTROL_QUERY = 41;

        /*!
         * \brief
         * The SOAP message is action
         */
        public const int CONTROL_ACTION = 42;

        /*!
         * \brief
         * The DLNA thread is to be closed
         */
        public const int CLOSE_DLNA_THREAD = 51;

        /*!
         * \brief
         * The WindowsCE application folders
         */
        public const string DLNA_WINCE_APP_DIR = @"\Application Data";
        /// <summary>
        /// 524288 = 512 KB and 131072 = 128 KB of thread stack.
        /// </summary>
        public const int DLNA_PTHREAD_STACK_SIZE_WINXP = 524288;
        public const int DLNA_PTHREAD_STACK_SIZE_WINCE = 131072;
        public const int PTHREAD_CREATE_DETACHED = 0;
    }
} 
