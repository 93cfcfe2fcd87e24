using System.Windows;
using System.Windows.Controls;

using System.Windows.Media.Animation;

using ICSharpCode.SharpZipLib.Zip;


using CabLib;


namespace Kies.Update.Util
{
    /// <summary>
    /// 각 파일을 설치할 때 파일의 이름을 전달한다.
    /// </summary>
    /// <param name="fileName">파일 이름</param>
    public delegate void InstallCopyEventHandler(string fileName);
}
