using System.Windows;
namespace CalleVex.Widget.Timetable.Helper
{
	/// <summary>
	/// 컨텐츠 타입을 정의하는 열거형
	/// </summary>
	public enum ContentType
	{
        Device,
        PC
	};

	/// <summary>
	/// 해당 속성을 통해서 View의 타입을 지정할수 있다.
	/// </summary>
	internal interface IContentType
	{
		ContentType ContentType { get;}
	}
}
