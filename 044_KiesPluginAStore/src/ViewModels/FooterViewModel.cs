/*
 * Backs the store footer. The constructor fixes which links are shown, using the current GALSAREN
 * and the StoreCommon service flags. It also exposes two commands that are enabled only while the
 * manager's store state is StoreInitialized. MoveWebPageCommand turns a link key from the view
 * into a URL and launches it. PopUpCurrentStoreCommand opens the current-store layer popup, and a
 * one-second DispatcherTimer with the _isClicked flag ignores repeat clicks. Each Visibility
 * property raises OnPropertyChanged with its own exact name, so renaming a property means changing
 * that string too.
 */
using Kies.MVVM;
using Kies.Plugin.AStore.Controllers;
using Kies.Plugin.AStore.Controllers.Utils;
using Kies.Plugin.AStore.Models;
using System;
using System.Windows;
using System.Windows.Input;
using System.Windows.Threading;
namespace Kies.Plugin.AStore.ViewModels
{
	using static Kies.Plugin.AStore.Models.CommonResource;
	public class FooterViewModel : PageItemViewModelBase
	{
		/// <summary>
		/// Every visibility field starts Collapsed; the constructor's settings methods only switch
		/// the relevant ones to Visible.
		/// </summary>
		private Visibility _webSiteCreditsVisibility = Visibility.Collapsed;
		private Visibility _chinaInfoNumberVisibility = Visibility.Collapsed;
		private Visibility _chinaPoweredVisibility = Visibility.Collapsed;
		private Visibility _onLineSupportVisibility = Visibility.Collapsed;
		private Visibility _globalYoutubeVisibility = Visibility.Collapsed;
		private Visibility _globalTwitterVisibility = Visibility.Collapsed;
		private Visibility _globalFaceBookVisibility = Visibility.Collapsed;
		private RelayCommand _moveWebPageCommand;
		private RelayCommand _popUpCurrentStoreCommand;
		/// <summary>
		/// _timer and _isClicked form the popup click lockout: a click sets the flag and starts the
		/// timer, and the tick one second later clears it.
		/// </summary>
		private DispatcherTimer _timer = new DispatcherTimer();
		private bool _isClicked;
		public Visibility WebSiteCreditsVisibility
		{
			get
			{
				return this._webSiteCreditsVisibility;
			}
			set
			{
				this._webSiteCreditsVisibility = value;
				base.OnPropertyChanged("WebSiteCreditsVisibility");
			}
		}
		public Visibility ChinaPoweredVisibility
		{
			get
			{
				return this._chinaPoweredVisibility;
			}
			set
			{
				this._chinaPoweredVisibility = value;
				base.OnPropertyChanged("ChinaPoweredVisibility");
			}
		}
		public Visibility ChinaInfoNumberVisibility
		{
			get
			{
				return this._chinaInfoNumberVisibility;
			}
			set
			{
				this._chinaInfoNumberVisibility = value;
				base.OnPropertyChanged("ChinaInfoNumberVisibility");
			}
		}
		public Visibility OnLineSupportVisibility
		{
			get
			{
				return this._onLineSupportVisibility;
			}
			set
			{
				this._onLineSupportVisibility = value;
				base.OnPropertyChanged("OnLineSupportVisibility");
			}
		}
		public Visibility GlobalFacebookVisibility
		{
			get
			{
				return this._globalFaceBookVisibility;
			}
			set
			{
				this._globalFaceBookVisibility = value;
				base.OnPropertyChanged("GlobalFacebookVisibility");
			}
		}
		public Visibility GlobalTwitterVisiblity
		{
			get
			{
				return this._globalTwitterVisibility;
			}
			set
			{
				this._globalTwitterVisibility = value;
				base.OnPropertyChanged("GlobalTwitterVisiblity");
			}
		}
		public Visibility GlobalYoutubeVisiblity
		{
			get
			{
				return this._globalYoutubeVisibility;
			}
			set
			{
				this._globalYoutubeVisibility = value;
				base.OnPropertyChanged("GlobalYoutubeVisiblity");
			}
		}
		public ICommand MoveWebPageCommand
		{
			get
			{
				// The command is built lazily on first get and cached; while Manager is null the
				// getter returns null and tries again on the next get.
				if (this._moveWebPageCommand == null && ManagedViewModelBase.Manager != null)
				{
					this._moveWebPageCommand = new RelayCommand(delegate(object param)
					{
						this.OnMoveWebPage(param);
					}, new Predicate<object>(delegate(object param)
					{
						// The predicate reads the manager's live store state each time it is
						// evaluated, so links stay disabled until the store reaches
						// StoreInitialized.
						return ManagedViewModelBase.Manager.CurrentStoreState == StoreState.StoreInitialized;
					}));
				}
				return this._moveWebPageCommand;
			}
		}
		public ICommand PopUpCurrentStoreCommand
		{
			get
			{
				// Lazily built and cached the same way as MoveWebPageCommand, with the same
				// StoreInitialized gate.
				if (this._popUpCurrentStoreCommand == null && ManagedViewModelBase.Manager != null)
				{
					this._popUpCurrentStoreCommand = new RelayCommand(delegate(object param)
					{
						this.OnpopUpCurrentStore(param);
					}, new Predicate<object>(delegate(object param)
					{
						return ManagedViewModelBase.Manager.CurrentStoreState == StoreState.StoreInitialized;
					}));
				}
				return this._popUpCurrentStoreCommand;
			}
		}
		public FooterViewModel(PageRegionViewModelBase parentRegionViewModel, AStoreManagedArgs args)
		{
			// Visibilities are computed once here from static state, so a later change of GALSAREN
			// or service flags shows only in a newly built footer.
			this._currentArgument = args;
			this.OnOptionSetting();
			this.OnSnsSetting();
			this.InitTimer();
		}
		~FooterViewModel()
		{
		}
		private void InitTimer()
		{
			this._timer.Tick += new EventHandler(this._timer_Tick);
			// One second is the length of the popup click lockout.
			this._timer.Interval = new TimeSpan(0, 0, 1);
			// Setting IsEnabled starts a DispatcherTimer and Stop halts it at once, so the timer
			// is wired up but idle until the first popup click.
			this._timer.IsEnabled = true;
			this._timer.Stop();
		}
		private void _timer_Tick(object sender, EventArgs e)
		{
			// Clearing the flag and stopping the timer re-arms the popup command, so the tick runs
			// once per lockout.
			this._isClicked = false;
			this._timer.Stop();
		}
		/// <summary>
		/// The web-site credits link is shown for every GALSAREN except "460", which instead shows the
		/// powered-by and info-number lines. A null GALSAREN leaves all three collapsed.
		/// </summary>
		private void OnOptionSetting()
		{
			if (AStoreStatic.CurrentGALSAREN != null)
			{
				switch (AStoreStatic.CurrentGALSAREN)
				{
				case "232":
				case "206":
				case "238":
				case "244":
				case "208":
				case "262":
				case "222":
				case "204":
				case "260":
				case "268":
				case "214":
				case "240":
				case "234":
					// The branches only ever set Visible; the hidden state for other lines relies
					// on the Collapsed field initialisers. For example, "232" and "999" both show
					// the credits link and nothing else.
					this.WebSiteCreditsVisibility = Visibility.Visible;
					break;
				case "460":
					this.ChinaPoweredVisibility = Visibility.Visible;
					this.ChinaInfoNumberVisibility = Visibility.Visible;
					break;
				default:
					this.WebSiteCreditsVisibility = Visibility.Visible;
					break;
				}
			}
			// Online support is hidden only for "450" and "460", and this check runs even when the
			// GALSAREN is null.
			if (AStoreStatic.CurrentGALSAREN == "450" || AStoreStatic.CurrentGALSAREN == "460")
			{
				this.OnLineSupportVisibility = Visibility.Collapsed;
				return;
			}
			// Any other value, null included, shows online support.
			this.OnLineSupportVisibility = Visibility.Visible;
		}
		private void OnSnsSetting()
		{
			// Both branches assign for each flag, so every SNS property raises a change notice
			// even when it stays Collapsed.
			if (StoreCommon.IsServiceFaceBook)
			{
				this.GlobalFacebookVisibility = Visibility.Visible;
			}
			else
			{
				this.GlobalFacebookVisibility = Visibility.Collapsed;
			}
			if (StoreCommon.IsServiceTwitter)
			{
				this.GlobalTwitterVisiblity = Visibility.Visible;
			}
			else
			{
				this.GlobalTwitterVisiblity = Visibility.Collapsed;
			}
			if (StoreCommon.IsServiceYouTube)
			{
				this.GlobalYoutubeVisiblity = Visibility.Visible;
				return;
			}
			this.GlobalYoutubeVisiblity = Visibility.Collapsed;
		}
		private void OnpopUpCurrentStore(object o)
		{
			// While an item is in progress, an info message replaces the popup and the click
			// lockout is not engaged.
			if (ManagedViewModelBase.Manager.IsExistProgressingItem())
			{
				ManagedViewModelBase.Manager.OpenMessageLayerPopup(AStoreMessageBoxNormal.InfoMessage, new AStoreSimpleArgs(StringResource.AQuavilorApps288), null);
				return;
			}
			if (!this._isClicked)
			{
				// Stopping before starting makes the one-second window begin at this click.
				this._timer.Stop();
				this._isClicked = true;
				this._timer.Start();
				// A second click within one second is ignored because _isClicked stays true until
				// the tick.
				this.OpenLayerPopup(LayerPopupName.CurrentStore);
			}
		}
		/// <summary>
		/// Maps a link key from the view to a URL and opens it with the system default handler. A
		/// null or non-string parameter does nothing. An unknown key opens the store home page for
		/// the current GALSAREN.
		/// </summary>
		private void OnMoveWebPage(object param)
		{
			string linkKey = param as string;
			string url = string.Empty;
			if (linkKey == null)
			{
				return;
			}
			// Most keys append Manager.CurrentGALSAREN as the galsaren query value, while the
			// visibility settings read AStoreStatic.CurrentGALSAREN instead. For example, "faq"
			// with GALSAREN "460" yields the getfaqList URL ending in galsaren=460. The partner,
			// device, innovator, TV and social links are fixed.
			switch (linkKey)
			{
			case "userguide":
				url = string.Format("http://www.appstore.example/about/onPc.as?galsaren={0}", ManagedViewModelBase.Manager.CurrentGALSAREN);
				break;
			case "faq":
				url = string.Format("http://www.appstore.example/faq/getfaqList.as?galsaren={0}", ManagedViewModelBase.Manager.CurrentGALSAREN);
				break;
			case "notice":
				url = string.Format("http://www.appstore.example/notice/getNoticeList.as?galsaren={0}", ManagedViewModelBase.Manager.CurrentGALSAREN);
				break;
			case "onlinesupport":
				url = string.Format("http://www.appstore.example/mypage/getQnaList.as?galsaren={0}", ManagedViewModelBase.Manager.CurrentGALSAREN);
				break;
			case "partnerdeveloper":
				url = "http://innovator.mobile.example";
				break;
			case "quavilormobiledevices":
				url = "http://www.mobile.example";
				break;
			case "quavilormobileinnovator":
				url = "http://innovator.mobile.example";
				break;
			case "quavilorappstv":
				url = "http://tv.appstore.example";
				break;
			case "privacypolicy":
				url = string.Format("http://www.appstore.example/common/privacy.as?galsaren={0}", ManagedViewModelBase.Manager.CurrentGALSAREN);
				break;
			case "termsandconditions":
				url = string.Format("http://www.appstore.example/common/term.as?galsaren={0}", ManagedViewModelBase.Manager.CurrentGALSAREN);
				break;
			case "sitemap":
				url = string.Format("http://www.appstore.example/common/sitemap.as?galsaren={0}", ManagedViewModelBase.Manager.CurrentGALSAREN);
				break;
			case "becomeapartner":
				url = string.Format("http://www.appstore.example/about/becomePartner.as?galsaren={0}", ManagedViewModelBase.Manager.CurrentGALSAREN);
				break;
			case "websitecredits":
				url = string.Format("http://www.appstore.example/common/Imprint.as?galsaren={0}", ManagedViewModelBase.Manager.CurrentGALSAREN);
				break;
			case "twitter":
				// string.Format with an empty argument array returns the literal unchanged.
				url = string.Format("http://www.twitter.com/quavilorapps", new object[0]);
				break;
			case "facebook":
				url = string.Format("http://www.facebook.com/quavilorapps", new object[0]);
				break;
			case "youtube":
				url = string.Format("http://www.youtube.com/quavilorapps", new object[0]);
				break;
			default:
				url = string.Format("http://www.appstore.example?galsaren={0}", ManagedViewModelBase.Manager.CurrentGALSAREN);
				break;
			}
			// Process.Start with a URL string hands it to the shell's default handler. A launch
			// failure is logged and swallowed, so the command never throws back to the view.
			if (AStoreUtil.IsValidUrl(url))
			{
				try
				{
					System.Diagnostics.Process.Start(url);
					return;
				}
				catch (Exception ex)
				{
					AStoreLogger.Error("[FooterViewModel] An exception has occurred while start process!", ex);
					return;
				}
			}
			AStoreLogger.Error(string.Format("[FooterViewModel] Invalid URL : {0}", url));
		}
	}
}
