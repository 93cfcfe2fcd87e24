/*
 * Turns search box input into page navigation requests. The search command receives either a
 * dictionary describing one product, which navigates straight to that product's detail page, or
 * free text, which is trimmed, has some characters replaced and is sent to the search result list
 * page. The device id is read from ManagedViewModelBase.Manager at construction. It is then kept
 * current from the manager's phone selection event between Activate and DeActivate, and every text
 * search carries it.
 */
using System;
using System.Collections.Generic;
using System.Windows.Input;
using CalleVex.UI.Common;
using CalleVex.UI.Controls;
using CalleVex.Common;
using CalleVex.Widget.AStore.Controllers;
using CalleVex.Widget.AStore.Views.Controls;

namespace CalleVex.Widget.AStore.ViewModels
{
    public class SearchBoxControlViewModel : ManagedViewModelBase
    {
        private RelayCommand searchBoxTextChangedCommand;

        /// <summary>
        /// 検索テキストボックスをサジェスト表示コマンド
        /// </summary>
        public ICommand SearchBoxTextChangedCommand
        {
            get
            {
                // Each command is created on first access and the same instance is returned
                // afterwards, so every binding that reads the property shares one command.
                if (searchBoxTextChangedCommand == null)
                {
                    searchBoxTextChangedCommand = new RelayCommand(param => OnSearchBoxTextChanged(param));
                }
                return searchBoxTextChangedCommand;
            }
        }

        private RelayCommand searchBoxCommand;

        /// <summary>
        /// 検索実行コマンド
        /// </summary>
        public ICommand SearchBoxCommand
        {
            get
            {
                if (searchBoxCommand == null)
                {
                    searchBoxCommand = new RelayCommand(param => OnSearchBoxSearched(param));
                }
                return searchBoxCommand;
            }
        }
        
        private string currentDeviceId;
        /// <summary>
        /// 端末Id
        /// </summary>
        public string CurrentDeviceId
        {
            get
            {
                return currentDeviceId;
            }
            set
            {
                currentDeviceId = value;
                // Raising the notification here means bound views also see changes that come from
                // the manager's phone selection event, not only direct sets.
                this.OnPropertyChanged("CurrentDeviceId");
            }
        }


        public SearchBoxControlViewModel()
        {
            CurrentDeviceId = ManagedViewModelBase.Manager.CurrentSelectedDeviceID;
        }

        public override void Activate()
        {
            // Each Activate needs one matching DeActivate. Removal works with a new delegate
            // because delegates to the same method and target compare equal, but two Activate
            // calls in a row would subscribe twice.
            Manager.SelectedPhoneChanged += new EventHandler<SelectedPhoneChangedArgs>(Manager_SelectedPhoneChanged);
            base.Activate();
        }

        public override void DeActivate()
        {
            Manager.SelectedPhoneChanged -= new EventHandler<SelectedPhoneChangedArgs>(Manager_SelectedPhoneChanged);
            base.DeActivate();
        }

        protected override void OnDispose()
        {
            base.OnDispose();
        }

        void Manager_SelectedPhoneChanged(object sender, SelectedPhoneChangedArgs e)
        {
            this.CurrentDeviceId = e.deviceId;

        }

        private void OnSearchBoxTextChanged(object param)
        {
        }


        private void OnSearchBoxSearched(object param)
        {
            // A command fired with no payload does nothing.
            if (param == null)
            {
                return;
            }

            // [AStore]Search仕様　直Adetail対応
            if (param is Dictionary<string, string>)
            {
                Dictionary<string, string> directInfo = param as Dictionary<string, string>;
                // All four keys must be present, because the dictionary indexer throws
                // KeyNotFoundException when a key is missing.
                string productId = directInfo["productId"];
                string categoryId = directInfo["categoryId"];
                string productName = directInfo["productName"];
                string categoryName = directInfo["categoryName"];
                AStoreProductDetailRequestArgs args = new AStoreProductDetailRequestArgs(productId, productName, categoryId, categoryName);
                Navigate(PageName.DirectProductDetail, args);
            } 
            else if (param is string)
            {
                string param_str = param as string;
                // 00_共通_07－写真.07－162 半角スペースのみ、タブの場合のアラート表示無し

                // 余白を除去した後、文字数が０より上であることを確認。
                param_str = param_str.Trim();
                if (string.IsNullOrEmpty(param_str))
                {
                    return;
                }
                // '\'に置き換える不適切な文字=> ; * < >
                param_str = param_str.Replace(';', '\\');
                param_str = param_str.Replace('*', '\\');
                param_str = param_str.Replace('<', '\\');
                param_str = param_str.Replace('>', '\\');

                if(!String.IsNullOrEmpty(param_str))
                {
                    AStoreSearchResultListRequestArgs args = null;
                    // 端末がフリーストア端末の場合はフリーストア向けのカテゴリを検索のパラメータに入れる
                    if (IsGlobalFreeStore)
                    {
                        args = new AStoreSearchResultListRequestArgs(param_str, "1", "02", "06");
                    }
                    else
                    {
                        // Outside the free store case only the query text is passed.
                        args = new AStoreSearchResultListRequestArgs(param_str);
                    }

                    // [AStore]Search仕様　deviceId追加対応
                    args.DeviceId = this.CurrentDeviceId;
                    Navigate(PageName.SearchResultList, args);
                }
            }
        }

        
    }
}
