/*
 * Hosts an items list flanked by left and right command buttons, and exposes item template,
 * container style, item source and visibility settings as dependency properties. On Loaded it
 * looks up named template parts, wires the buttons' Click and Unloaded handlers, and caches the
 * list's inner ScrollViewer and ScrollBar found by a depth-first visual tree search. A button
 * click searches the list for an AnimatedStackPanel and asks it to move its viewport in one
 * direction. Each button removes its own handlers when it unloads. AutoScrollOffset scrolls a
 * ScrollViewer horizontally whenever its value changes.
 */
using System;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Controls.Primitives;
using System.Windows.Media;
using System.Windows.Media.Animation;
using CalleVex.UI.Common;
using CalleVex.UI.Controls;
using CalleVex.Common.Util;

namespace CalleVex.Widget.AStore.Views.Controls
{
    /// <summary>
    /// AutoScrollListBox.xaml の相互作用ロジック
    /// </summary>
    public partial class AutoScrollListBox : UserControl
    {
        #region メンバー変数宣言

        /// <summary>
        /// 左向きコマンド用ボタン
        /// </summary>
        private Button leftCommandButton;

        /// <summary>
        /// 右向きコマンド用ボタン
        /// </summary>
        private Button rightCommandButton;

        /// <summary>
        /// コマンド追加先ListBoxコントロール
        /// </summary>
        private ItemsControl autoScrollListBox;

        /// <summary>
        /// コマンド追加先ListBoxコントロールのフック
        /// </summary>
        private ScrollViewer AutoScrollListBox_ScrollViewer;

        /// <summary>
        /// Cached on load alongside the ScrollViewer. It stays null when the list part is not found
        /// or has no ScrollBar in its visual tree.
        /// </summary>
        private ScrollBar AutoScrollListBox_ScrollBar;

        #endregion

        #region コンストラクタ

        
        /// <summary>
        /// コンストラクタ
        /// </summary>
        public AutoScrollListBox()
        {
            // This builds the control's XAML content; the named parts are resolved later in the
            // Loaded handler, not here.
            InitializeComponent();
        }
        #endregion

        #region プロパティ

        #region ItemContainerStyle

        /// <summary>
        /// Registered without metadata, so the default is null and a new value runs no handler in
        /// this class; ItemTemplate below works the same way.
        /// </summary>
        public Style ItemContainerStyle
        {
            get { return (Style)GetValue(ItemContainerStyleProperty); }
            set { SetValue(ItemContainerStyleProperty, value); }
        }

        public static readonly DependencyProperty ItemContainerStyleProperty =
             DependencyProperty.Register(
             "ItemContainerStyle", 
             typeof(Style), 
             typeof(AutoScrollListBox));
         

        #endregion

        #region ScrollBarVisibility

        /// <summary>
        /// Registered without metadata, so the default is Visibility.Visible, the enum's zero
        /// value, and no callback runs on change; CommandButtonVisibility below behaves the same.
        /// </summary>
        public Visibility ScrollBarVisibility
        {
            get { return (Visibility)GetValue(ScrollBarVisibilityProperty); }
            set { SetValue(ScrollBarVisibilityProperty, value); }
        }

        public static readonly DependencyProperty ScrollBarVisibilityProperty =
             DependencyProperty.Register(
             "ScrollBarVisibility", 
             typeof(Visibility), 
             typeof(AutoScrollListBox));
         

        #endregion

        #region ItemTemplate

        public DataTemplate ItemTemplate
        {
            get { return (DataTemplate)GetValue(ItemTemplateProperty); }
            set { SetValue(ItemTemplateProperty, value); }
        }

        public static readonly DependencyProperty ItemTemplateProperty =
             DependencyProperty.Register("ItemTemplate", typeof(DataTemplate), typeof(AutoScrollListBox));
         

        #endregion

        #region CommandButtonVisibilityプロパティ
        /// <summary>
        /// コマンド用ボタンの表示方法
        /// </summary>
        public Visibility CommandButtonVisibility
        {
            get { return (Visibility)GetValue(CommandButtonVisibilityProperty); }
            set { SetValue(CommandButtonVisibilityProperty, value); }
        }

        public static readonly DependencyProperty CommandButtonVisibilityProperty =
             DependencyProperty.Register(
             "CommandButtonVisibility", 
             typeof(Visibility), 
             typeof(AutoScrollListBox));
         

        #endregion

        #region ItemsSourceプロパティ
        /// <summary>
        /// ListViewで表示を行う項目要素が格納されたコレクションのプロパティ
        /// </summary>
        public System.Collections.IEnumerable ItemsSource
        {
            get { return (System.Collections.IEnumerable)GetValue(ItemsSourceProperty); }
            set { SetValue(ItemsSourceProperty, value); }
        }

        /// <summary>
        /// Null by default; the class only stores the collection and never enumerates it itself.
        /// </summary>
        public static readonly DependencyProperty ItemsSourceProperty =
             DependencyProperty.Register(
             "ItemsSource", 
             typeof(System.Collections.IEnumerable), 
             typeof(AutoScrollListBox), 
             new FrameworkPropertyMetadata(null));
         

        #endregion

        #region AutoScrollOffsetプロパティ

        public double AutoScrollOffset
        {
            get { return (double)GetValue(AutoScrollOffsetProperty); }
            set { SetValue(AutoScrollOffsetProperty, value); }
        }

        /// <summary>
        /// Registered with ScrollViewer as the owner type and a default of 0. The change callback
        /// runs only when the effective value actually differs from the previous one.
        /// </summary>
        public static readonly DependencyProperty AutoScrollOffsetProperty =
             DependencyProperty.Register(
             "AutoScrollOffset", 
             typeof(double), 
             typeof(ScrollViewer), 
             new FrameworkPropertyMetadata(0d, OnAutoScrollOffsetChanged));
         

        private static void OnAutoScrollOffsetChanged(DependencyObject obj, DependencyPropertyChangedEventArgs args)
        {
            ScrollViewer scrollViewer = obj as ScrollViewer;
            double newValue = Convert.ToDouble(args.NewValue);
            scrollViewer.ScrollToHorizontalOffset(newValue);
        }
        #endregion

        #endregion

        #region メソッド

        /// <summary>
        /// 指定したコントロール配下のVisualTreeの中から、指定した型のコンポーネントを検索します。
        /// それでも見つからない場合は度NULLを返します。
        /// </summary>
        /// <typeparam name="childItem"></typeparam>
        /// <param name="obj"></param>
        /// <returns></returns>
        /// <remarks>
        /// 検索は、指定したコントロール-->childと1件1件チェックし見つからない場合はFor文内で再起実行することで深い階層を検索する。
        /// </remarks>
        private childItem FindVisualChild<childItem>(DependencyObject obj)
            where childItem : DependencyObject
        {
            // 指定したコントロール配下のコントロール分loopさせる
            for (int i = 0; i < VisualTreeHelper.GetChildrenCount(obj); i++)
            {
                // loopさせているコントロールを取得
                DependencyObject c = VisualTreeHelper.GetChild(obj, i);

                // loopさせているコントロールが指定したコントロールかどうか確認
                if (c != null && c is childItem)
                {
                    // The search is preorder: a matching child is returned before its own
                    // descendants or any later sibling are examined, so the first match in
                    // depth-first order wins.
                    return (childItem)c;
                }
                else
                {
                    // 指定したコントロールがない場合はさらに深くForをまわす。
                    childItem child = FindVisualChild<childItem>(c);

                    // Null from the recursive call means that subtree had no match, so the loop
                    // moves on to the next sibling.
                    if (child != null)
                    {
                        // 指定したものがあった場合、取得したものを返す。
                        return child;
                    }
                }
            }
            // Forをぬけて見つからなかった場合はnullを返す。
            return null;
        }
        #endregion

        #region イベント

        private void myControl_Loaded(object sender, RoutedEventArgs e)
        {
            // Each part is looked up by name and may come back null, so each later use is guarded.
            this.leftCommandButton = this.GetTemplateChild("ui_btnLeft") as Button;
            this.rightCommandButton = this.GetTemplateChild("ui_btnRight") as Button;
            this.autoScrollListBox = this.GetTemplateChild("ui_itcAutoScrollListBox") as ItemsControl;
            if (this.leftCommandButton != null)
            {
                this.leftCommandButton.Click += new RoutedEventHandler(LeftCommandButton_Click);
                this.leftCommandButton.Unloaded += new RoutedEventHandler(LeftCommandButton_Unloaded);
            }
            if (this.rightCommandButton != null)
            {
                this.rightCommandButton.Click += new RoutedEventHandler(RightCommandButton_Click);
                this.rightCommandButton.Unloaded += new RoutedEventHandler(RightCommandButton_Unloaded);
            }
            if (this.autoScrollListBox != null)
            {
                // Each search returns the first element of that type in depth-first order under
                // the list part, or null if there is none.
                this.AutoScrollListBox_ScrollViewer = FindVisualChild<ScrollViewer>(this.autoScrollListBox);
                this.AutoScrollListBox_ScrollBar = FindVisualChild<ScrollBar>(this.autoScrollListBox);
            }
        }

        void RightCommandButton_Unloaded(object sender, RoutedEventArgs e)
        {
            // The sender is the button being unloaded. Removing both its Click and Unloaded
            // handlers stops it calling back into this control.
            var buttonBase = sender as ButtonBase;
            if (buttonBase != null)
            {
                buttonBase.Unloaded -= RightCommandButton_Unloaded;
                buttonBase.Click -= RightCommandButton_Click;
            }
        }

        void LeftCommandButton_Unloaded(object sender, RoutedEventArgs e)
        {
            // Mirrors the right button's cleanup, for the left button's handlers.
            var buttonBase = sender as ButtonBase;
            if (buttonBase != null)
            {
                buttonBase.Unloaded -= LeftCommandButton_Unloaded;
                buttonBase.Click -= LeftCommandButton_Click;
            }
        }

        private void LeftCommandButton_Click(object sender, RoutedEventArgs e)
        {
            // テンプレート内のAnimatedStackPanelを直接呼び出して左へ移動する
            var container = VisualTreeSearch.GetDescendantByType(this.autoScrollListBox, typeof(AnimatedStackPanel)) as AnimatedStackPanel;
            // The panel is searched again on every click rather than cached, and a missing panel
            // makes the click do nothing. Here false asks for the left move and true for the
            // right.
            if (container != null)
            {
                container.MoveViewport(false);
            }
        }

        private void RightCommandButton_Click(object sender, RoutedEventArgs e)
        {
            // テンプレート内のAnimatedStackPanelを直接呼び出して右へ移動する
            var container = VisualTreeSearch.GetDescendantByType(this.autoScrollListBox, typeof(AnimatedStackPanel)) as AnimatedStackPanel;
            if (container != null)
            {
                container.MoveViewport(true);
            }
        }


        #endregion
    }
}
