namespace Kies.Plugin.AStore.Controllers.Utils
{
  using System;
  using System.Xml.Linq;
  using System.Web;
  using Kies.Plugin.AStore.Models;

  public sealed class AStoreParserUtil
  {
    /// <summary>
    /// downloadURI를 파싱한다.
    /// </summary>
    /// <param name="xDoc"></param>
    /// <returns></returns>
    public static string ParseDownloadUri(XDocument xDoc)
    {
      string strDownloadURI = string.Empty;

      try
      {
        XElement xe = xDoc.Root.Element("completeList");
        if (null != xe)
        {
          strDownloadURI = AStoreXmlUtil.GetElementValue(xe, "downLoadUri");
        }
      }
      catch { }

      return strDownloadURI;
    }

    /// <summary>
    /// downloadURI를 파싱한다. ( for Single App Download )
    /// </summary>
    /// <param name="xDoc"></param>
    /// <returns></returns>
    public static string ParseSingleDownloadUri(XDocument xDoc)
    {
      string strDownloadURI = string.Empty;

      try
      {
          XElement xeList = xDoc.Root.Element("downList");
          if (null != xeList)
          {
            XElement xeInfo = xeList.Element("downInfo");
            if (null != xeInfo)
            {
                strDownloadURI = AStoreXmlUtil.GetElementValue(xeInfo, "downUri");
            }
          }
      }
      catch { }

      return strDownloadURI;
    }

    /// <summary>
    /// downloadURI를 파싱한다. ( for Multi App Download )
    /// </summary>
    /// <param name="xDoc"></param>
    /// <returns></returns>
    public static string ParseMultiDownloadUri(XDocument xDoc)
    {
      return string.Empty;
    }
  }
}
