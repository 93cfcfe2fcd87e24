using System.Collections.Generic;

namespace Kies.Interface.Multimedia
{
	public delegate void setEBookSourcePathHandler(string[] sourcePath);

	public enum WebApiType
	{
		/// <summary>
		/// Members without explicit values take 0, 1, 2... in declaration order, so inserting one
		/// shifts every later value.
		/// </summary>
		Daum,

		/// <summary>
		/// Flickr의 API enum값
		/// </summary>
		Flickr,

		/// <summary>
		/// Picasa의 API enum값
		/// </summary>
		Picasa,

		/// <summary>
		/// YouTube의 API enum값
		/// </summary>
		YouTube,

		/// <summary>
		/// Facebook의 API enum값
		/// </summary>
		Facebook,

		Myspace,

		/// <summary>
		/// Naver Blog의 API enum값
		/// </summary>
		NaverBlog,

		/// <summary>
		/// Ren Ren(kind of China's Facebook)의 API enum값
		/// </summary>
		RenRen,
		
		/// <summary>
		/// Kaixin(Renren의 경쟁사, China의 Facebook), China's stubby
		/// </summary>
		Kaixin,

		Photobucket,

		/// <summary>
		/// NotSupport is last, so adding a site before it keeps it as the end marker.
		/// </summary>
		NotSupport

	}

	public interface ItowebManager
	{
		//
		// Summary:
		//     Open and login site site interface
		//
		// Parameters:
		//   Apitype:
		//     enum
		void Login(WebApiType Apitype);

		void Login(WebApiType Apitype, string _title);
		//
		// Summary:
		//     Check usable(login) or not login status
		bool IsLogin(WebApiType Apitype);
		//
		// Summary:
		//     To use based on site status
		bool IsUsed(WebApiType Apitype);
		//
		// Summary:
		//     To use state change
		void SetUse(WebApiType Apitype, bool val);
		//
		// Summary:
		//     Perform file upload (based on site)
		void Upload(WebApiType Apitype, string[] fileList);
		//
		// Summary:
		//     Logout
		void Logout(WebApiType Apitype);

		/// <summary>
		/// Both methods map content types to site lists.
		/// </summary>
		List<WebApiType> GetAvailableWebSite(List<EContentsType> dataList);
		List<WebApiType> GetAllAvailableWebSite(List<EContentsType> dataList);
	}
}
