/*
 * Keeps at most one IWebApi instance per site type in a static dictionary, creating each on first
 * request and reusing it afterwards, so login state lasts until Unregister removes it. Picasa,
 * Facebook, RenRen and Myspace each get their own ApiMobileBlog, while the other supported sites
 * use their own classes. Site display names are looked up by the enum's numeric value.
 */
using System;
using System.Collections.Generic;
using System.Windows;
using System.Windows.Controls;
using CookComputing.XmlRpc;

namespace CalleVex.Network.ToWeb
{
    class WebApiManager
    {
        /// <summary>
        /// Shared by every caller across the process; an entry exists only for types that Register
        /// could create.
        /// </summary>
        static readonly Dictionary<WebApiType, IWebApi> _apis = new Dictionary<WebApiType, IWebApi>();
        /// <summary>
        /// Indexed by the numeric value of WebApiType, so the order must follow the enum; a value
        /// past the end throws IndexOutOfRangeException.
        /// </summary>
        static string[] _siteNameList = new string[] {
                "Daum",
                "Flickr",
                "YouTube",
	            "Facebook",
                "Myspace",
	            "NaverBlog",
	            "RenRen",
	            "Kaixin",
	            "Picasa"
        };

        public WebApiManager() { }

        public static string LastErroMessage { get; set; }

        public static string GetSiteName(WebApiType type)
        {
            return _siteNameList[(int)type];
        }

        /// <summary>
        /// Returns the cached instance or registers a new one. For an unsupported type this returns
        /// null each time, since nothing is cached.
        /// </summary>
        public static IWebApi GetApi(WebApiType type)
        {
            IWebApi ret = null;

            if (_apis.ContainsKey(type))
            {
                ret = _apis[type];
            }
            else
            {
                ret = Register(type);
            }

            return ret;
        }

        /// <summary>
        /// Register New Api
        /// </summary>
        /// <param name="type">Action Type</param>
        /// <returns>return registered Api</returns>
        private static IWebApi Register(WebApiType type)
        {
            IWebApi ret = null;
            // Four sites share the ApiMobileBlog class, but each gets its own instance with its
            // own queue and login state.
            switch (type)
            {
                case WebApiType.Flickr:
                    ret = new ApiFlickr();
                    break;
                case WebApiType.Picasa:
                    ret = new ApiMobileBlog(WebApiType.Picasa);
                    break;
                case WebApiType.YouTube:
                    ret = new ApiYouTube2();
                    break;
                case WebApiType.Daum:
                    ret = new ApiDaum();
                    break;
                case WebApiType.NaverBlog:
                    ret = new ApiNaverBlog();
                    break;
                case WebApiType.Kaixin:
                    ret = new ApiKaixin();
                    break;
                case WebApiType.Facebook:
                    ret = new ApiMobileBlog(WebApiType.Facebook);
                    break;
                case WebApiType.RenRen:
                    ret = new ApiMobileBlog(WebApiType.RenRen);
                    break;
                case WebApiType.Myspace:
                    ret = new ApiMobileBlog(WebApiType.Myspace);
                    break;
                // Types without a case, such as photobucket, produce null and are not added to the
                // cache.
                default:
                    ret = null;
                    break;
            }
            if (ret != null)
            {
                _apis.Add(type, ret);
            }
            return ret;
        }

        /// <summary>
        /// Unregister Api
        /// </summary>
        /// <param name="type">Action Type</param>
        public static void Unregister(WebApiType type)
        {
            // Removing an entry discards that instance, so the next GetApi builds a fresh one that
            // starts logged out with an empty queue.
            if (_apis.ContainsKey(type))
            {
                _apis.Remove(type);
            }
        }
    }
}
