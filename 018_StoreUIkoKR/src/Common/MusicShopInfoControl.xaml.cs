using System;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using System.Runtime.InteropServices;
using System.Xml;

using CalleVex.UI.Dialogs;
using CalleVex.Common.Resources;
using StoreUI_ko_KR.Common;

namespace StoreUI_ko_KR.Common
{
	public partial class MusicShopInfoControl : UserControl
	{
		/// <summary>
		/// Registered as attached but exposed through instance accessors, so it works as a normal
		/// property on this control.
		/// </summary>
		public static readonly DependencyProperty LoginIDProperty = DependencyProperty.RegisterAttached("LoginID", typeof(string), typeof(MusicShopInfoControl),
														new UIPropertyMetadata());

		public string LoginID
		{
			get { return (string)GetValue(LoginIDProperty); }
			set { SetValue(LoginIDProperty, value); }
		}

		public MusicShopInfoControl()
		{
			InitializeComponent();
		}

		/// <summary>
		/// 콘텐츠 스토어 서비스 약관 보기 버튼 클릭
		/// 기기구매, 약관보기
		/// </summary>
		/// <param name="sender"></param>
		/// <param name="arg"></param>
		private void OnButtonClick(object sender, ExecutedRoutedEventArgs arg)
		{
			XmlElement xe = arg.Parameter as XmlElement;
			// Assumes the command source is a Button; any other source throws
			// NullReferenceException.
			string tagName = (arg.OriginalSource as Button).Name;

			if (tagName == "btnSupportModel")
			{
				Utils.GoToPageItem(sender, StoreUITemplate.XAML_DOMAIN + Properties.Resources.PAGE_PURCHASE_DEVICE
				                          + "?goodsInfo=null");
			}
			else if (tagName =="btnViewAgreement")
			{
				Utils.MessageBox(this, "콘텐츠 스토어 약관페이지를 보여줍니다.", Res.GARTENIX_MainTitle);
			}
		}

		/// <summary>
		/// 이용권 구매 버튼이 눌렸을때
		/// </summary>
		/// <param name="sender"></param>
		/// <param name="arg"></param>
		private void OnBuyingTicketClick(object sender, ExecutedRoutedEventArgs arg)
		{
			string pagePointer = string.Empty;
			string nodeName = string.Empty;
			string nodeText = string.Empty;
			string strRedirectUrl = string.Empty;
			MessageBoxResult result = MessageBoxResult.None;
            IntPtr responseText = IntPtr.Zero;

			// Stops before parsing the parameter when the user is not logged in.
			if (!Utils.LoginCheck(this))
				return;

			// Redirct 페이지 결정
			XmlElement xe = arg.Parameter as XmlElement;
			// The parameter must be an XmlElement with all five child nodes present, otherwise
			// NullReferenceException is thrown.
			string serviceType = xe.SelectSingleNode("ServiceType").InnerText;
			string payType = xe.SelectSingleNode("PayType").InnerText;
			string prodId = xe.SelectSingleNode("ProdId").InnerText;
			string collId = xe.SelectSingleNode("CollId").InnerText;
			string seqNo = xe.SelectSingleNode("SeqNo").InnerText;

			//-- XML결과 값 받음
			Utils.GetPage(string.Format("{0}/xml/purchase/purchaseCheck.xml?prodId={1}&collId={2}&paySeqNo={3}", StoreUITemplate.XAML_DOMAIN, prodId, collId, seqNo), out responseText);
            // Response is read from the native pointer GetPage returned.
            pagePointer = Marshal.PtrToStringAuto(responseText);
			//-- Redirect Url 받음
			strRedirectUrl = GetPageUrl(serviceType, payType, prodId, collId, seqNo);

			//-- 예외처리 결과코드가 있으면 팝업 보여주기
			if (Utils.StringToXmlElement(pagePointer, ref nodeName, ref nodeText))
			{
				switch (nodeName)
				{
					//-- 재구매 결과화면
					case "101":
						Utils.GoToPageItem(sender, strRedirectUrl);
						break;
					//-- 월정액 이용중
					case "102":
						result = Utils.MessageBox(this, nodeText, "상품 구매 안내", MessageBoxOption.YesNo);
						if (result == MessageBoxResult.Yes) Utils.GoToPageItem(sender, strRedirectUrl);
						break;
				}
			}
			else
			{
				switch (nodeName)
				{
					//-- 멜파일만 있을때
					case "002":
						result = Utils.MessageBox(this, nodeText, "상품 구매 안내", MessageBoxOption.YesNo);
						if (result == MessageBoxResult.Yes) Utils.GoToPageItem(sender, StoreUITemplate.XAML_DOMAIN + Properties.Resources.PAGE_DOWNLOAD_DOWNLOAD);
						break;
					//-- 알수없는 결과 (리스폰스 주시면 그대로 출력)
					default :
						Utils.MessageBox(this, nodeText, "상품 구매 안내");
						break;
				}
			}
		}

		/// <summary>
		/// 클릭이 가능여부 체그
		/// </summary>
		/// <param name="sender"></param>
		/// <param name="e"></param>
		private void OnCanExecute(object sender, CanExecuteRoutedEventArgs e)
		{
			e.CanExecute = true;
		}

		#region Private Method
		/// <summary>
		/// Builds the redirect URL with the five values joined by "|^|", e.g.
		/// goodsInfo=unlimited|^|A|^|1|^|2|^|3, then repeated as separate query fields; unknown
		/// service types go to the agreement page.
		/// </summary>
		private string GetPageUrl(string serviceType, string payType, string prodId, string collId, string seqNo)
		{
			string redirectUrl = string.Empty;

			switch (serviceType)
			{
				//-- unlimited - 기기구매 페이지로 이동
				case "unlimited":
					redirectUrl = Properties.Resources.PAGE_PURCHASE_DEVICE;
					break;
				//-- 이용권 - 약관보기페이지로 이동
				default:
					redirectUrl = Properties.Resources.PAGE_SERVICE_AGREEMENT;
					break;
			}

			return StoreUITemplate.XAML_DOMAIN + redirectUrl + "?goodsInfo=" + serviceType + "|^|" + payType + "|^|" + prodId + "|^|" + collId + "|^|" + seqNo + 
				                "&prodId=" + prodId + "&collId=" + collId + "&paySeqNo=" + seqNo;
		}
		#endregion

		private void UserControl_Unloaded(object sender, RoutedEventArgs e)
		{
			// Drops the command bindings on unload so routed commands no longer reach this
			// control's handlers; they are restored when the control is loaded again.
			Utils.ClearCommandBindingsUntilLoaded(this);
		}
	}
}
