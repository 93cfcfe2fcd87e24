/*
 * Implements a text box that filters a bound collection view as the user types. Assigning
 * SearchTargetCollectionView installs a filter predicate on that view, and each text change calls
 * Refresh so the view re-runs the predicate for every item against the current Text. The predicate
 * keeps an item when any of its public readable and writable string properties contains the typed
 * text, ignoring case. The class also raises PropertyChanged on request and, in DEBUG builds, can
 * check property names against its own properties.
 */
using System;
using System.Collections.Generic;
using System.Reflection;
using System.Windows;
using System.Windows.Controls;
using System.ComponentModel;
using System.Diagnostics;

namespace Evvinor.UI.Controls
{
    /// <summary>
    /// テキストボックス入力で検索する機能を実装したテキストボックス
    /// </summary>
    public class CustomSearchBox : TextBox, INotifyPropertyChanged
    {
        /// <summary>
        /// メンバ定義
        /// </summary>
        /// 
        private string prevSearchText = string.Empty;

        /// <summary>
        /// コンストラクタ
        /// </summary>
        /// 
        public CustomSearchBox()
            : base()
        {

        }

        /// <summary>
        /// テキストが変更された時の処理
        /// </summary>
        /// <param name="e"></param>
        protected override void OnTextChanged(TextChangedEventArgs e)
        {
            // With no view assigned yet, typing only updates the text; the base handler still runs
            // below.
            if (this.SearchTargetCollectionView != null)
            {
                // Refresh makes the view call the Filter predicate again for every item, so the
                // predicate sees the new Text.
                this.SearchTargetCollectionView.Refresh();
            }
            else
            {
                
            }
            base.OnTextChanged(e);
        }

        #region 依存関係プロパティ

        /// <summary>
        /// 検索対象のコレクションのICollectionViewを取得、セットするプロパティ
        /// </summary>
        public ICollectionView SearchTargetCollectionView
        {
            get { return (ICollectionView)GetValue(SearchTargetCollectionViewProperty); }
            set { SetValue(SearchTargetCollectionViewProperty, value); }
        }

        /// <summary>
        /// SearchTargetCollectionVIewの依存関係プロパティ
        /// </summary>
        public static readonly DependencyProperty SearchTargetCollectionViewProperty =
            DependencyProperty.Register(
            "SearchTargetCollectionView",
            typeof(ICollectionView),
            typeof(CustomSearchBox),
            new FrameworkPropertyMetadata(null,
            OnSearchTargetCollectionViewPropertyChanged));

        /// <summary>
        /// SearchTargetCollectionViewの依存関係プロパティが更新された時の処理
        /// </summary>
        /// <param name="dobj"></param>
        /// <param name="args"></param>
        private static void OnSearchTargetCollectionViewPropertyChanged(DependencyObject dobj, DependencyPropertyChangedEventArgs args)
        {
            // The callback is static, so the owning box arrives as dobj; a null or non-view new
            // value installs nothing.
            var collectionView = args.NewValue as ICollectionView;

            if (collectionView != null)
            {
                // The filter reads this box's Text at call time, so it follows only the box bound
                // to this view.
                collectionView.Filter = (obj) =>
                { // フィルタの必要条件
                    string filterText = ((CustomSearchBox)dobj).Text;

                    if (string.IsNullOrEmpty(filterText))
                        return true; // 検索文字列がないときは常に真

                    // Properties are read from each item's runtime type every time the predicate
                    // runs, so items of different types in one view are each checked against their
                    // own properties.
                    PropertyInfo[] props = obj.GetType().GetProperties();

                    //取得プロパティを絞込み
                    List<PropertyInfo> propStrs = new List<PropertyInfo>();

                    foreach (PropertyInfo item in props)
                    {
                        // Only properties whose type is named String and that have both a getter
                        // and a setter are searched; read-only string properties are never
                        // matched.
                        if (item.PropertyType.Name.Equals("String") && item.CanRead && item.CanWrite)
                        {
                            propStrs.Add(item);
                        }
                    }

                    //フィルタ
                    foreach (PropertyInfo item in propStrs)
                    {
                        var wkStr = item.GetValue(obj, null) as string;

                        if (string.IsNullOrEmpty(wkStr))
                        {
                            continue;
                        }

                        // Both sides are lowercased before Contains, so the match ignores case:
                        // with Text "ab", an item whose Name is "CAB" compares "cab" with "ab" and
                        // is kept.
                        if (wkStr.ToLower().Contains(filterText.ToLower()))
                        {
                            return true;
                        }

                    }

                    //何も値まなければ、falseを返す
                    return false;
                };

            }
        }


        #endregion 依存関係プロパティ

        #region INotifyPropertyChanged

        /// <summary>
        /// プロパティが変更された時イベント
        /// </summary>
        public event PropertyChangedEventHandler PropertyChanged;

        /// <summary>
        /// プロパティが変更された時に発生するイベント
        /// </summary>
        /// <param name="propertyName">プロパティ名</param>
        public void OnPropertyChanged(string propertyName)
        {
            // Copying the delegate to a local first means a handler removed on another thread
            // between the check and the call cannot turn the call into a null invocation.
            var handler = PropertyChanged;

            if (handler != null)
            {
                var args = new PropertyChangedEventArgs(propertyName);
                handler(this, args);
            }
        }

        /// <summary>
        /// プロパティが変更された時に発生するイベント
        /// </summary>
        /// <param name="propertyNames">プロパティ名配列</param>
        public void OnPropertyChanged(params string[] propertyNames)
        {
            // Raises one PropertyChanged event per name, in the order given.
            foreach (var className in propertyNames)
            {
                OnPropertyChanged(className);
            }

        }
        #endregion

        #region 存在しないプロパティの参照取得

        /// <summary>
        /// このプロパティが継承クラスないに存在するかチェックする
        /// </summary>
        /// <param name="propertyName"></param>
        [Conditional("DEBUG"), DebuggerStepThrough]
        public void VerifyPropertyName(string propertyName)
        {
            // propertyNameがこのクラスに見当たらなかったら 'null'
            if (TypeDescriptor.GetProperties(this)[propertyName] == null)
            {
                // Because of the Conditional attribute, calls to this method take effect only in
                // builds that define DEBUG; the message is built but only used when
                // ThrowOnInvalidPropertyName is true.
                var msg = "Invalid property name: " + propertyName;

                if (this.ThrowOnInvalidPropertyName)
                    throw new Exception(msg);
                
            }
        
        }
        /// <summary>
        /// プロパティが存在しない時に例外を投げるかどうか
        /// </summary>
        protected virtual bool ThrowOnInvalidPropertyName { get; private set; }

        #endregion

    }
}
