using CalleVex.Widget.AStore.Models;
using CalleVex.Widget.AStore.ViewModels;
using System.Windows;

namespace CalleVex.Widget.AStore.Controllers.Commons
{
	/// <summary>
	/// 드래그 앤 드롭되는 상품 항목의 정보를 담는 클래스입니다.
	/// </summary>
	public class ProductDragDropItem
	{ 
		/// <summary>
		/// 상품을 구매할 수 있는 url입니다.
		/// </summary>
		public string BuyUri { get; set; }
		/// <summary>
		/// 상품에 따른 url입니다.
		/// </summary>
		public string GetUri { get; set; }

		/// <summary>
		/// 상품에 따른 free 여부를 체크합니다.
		/// </summary>
		public bool IsFree { get; set; }

		/// <summary>
		/// 상품에 따른 구매 여부를 체크합니다.
		/// </summary>
		public bool IsBuy { get; set; }

		/// <summary>
		/// 상품의 위시리스트 url입니다.
		/// </summary>
		public string WishListUri { get; set; }

		/// <summary>
		/// 상품에 따른 받아볼 수 있는 device인지 체크합니다.
		/// </summary>
		public bool AvailableDevice { get; set; }

	}
}
