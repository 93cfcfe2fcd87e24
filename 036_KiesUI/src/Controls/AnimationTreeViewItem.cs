/*
 * Makes a tree row whose child list animates on expand and collapse. It does this by handing
 * OnExpanded and OnCollapsed to a TreeViewAnimationManager owned by each item, in place of the
 * base handling. It also creates AnimationTreeViewItem containers for its own children, so every
 * nested level behaves the same way. It marks double clicks on the template's expander toggle as
 * handled. On Unloaded it drops the manager and the toggle reference and unsubscribes itself,
 * after which expand and collapse run no animation.
 */
using System.Windows;
using System.Windows.Controls;
using System.Windows.Controls.Primitives;
using System.Windows.Input;

namespace Kies.UI.Controls
{
    public class AnimationTreeViewItem : TreeListViewItem
    {
        /// <summary>
        /// One manager per item; it keeps this item's ItemsPresenter and progress flags between
        /// expand and collapse calls.
        /// </summary>
        TreeViewAnimationManager _treeViewAnimationManager = null;
        ToggleButton templatedToggleButton = null;

        public AnimationTreeViewItem() : base()
        {
            _treeViewAnimationManager = new TreeViewAnimationManager();
            this.Unloaded += new RoutedEventHandler(AnimationTreeViewItem_Unloaded);
        }

        void AnimationTreeViewItem_Unloaded(object sender, RoutedEventArgs e)
        {
            // The handler removes itself, so if the same item is loaded again the manager is not
            // recreated.
            this.Unloaded -= new RoutedEventHandler(AnimationTreeViewItem_Unloaded);

            _treeViewAnimationManager = null;

            templatedToggleButton = null;
        }

        /// <summary>
        /// Expander toggle button를 찾을수 있게한다.
        /// </summary>
        public override void OnApplyTemplate()
        {
            base.OnApplyTemplate();

            // Looks up part_tgb in the applied template; a template without a ToggleButton of that
            // name gets no double-click handler.
            templatedToggleButton = this.GetTemplateChild("part_tgb") as ToggleButton;
            if (templatedToggleButton != null)
            {
                //double click toggle button prevention
                templatedToggleButton.MouseDoubleClick += new MouseButtonEventHandler(tb_MouseDoubleClick);
            }
        }

        private void tb_MouseDoubleClick(object sender, MouseButtonEventArgs e)
        {
            e.Handled = true;
        }


        protected override DependencyObject GetContainerForItemOverride()
        {
            return new AnimationTreeViewItem();
        }

        protected override bool IsItemItsOwnContainerOverride(object item)
        {
            return item is AnimationTreeViewItem;
        }

        /// <summary>
        /// base.OnExpanded is not called, so the Expanded routed event is not raised from here;
        /// once Unloaded has cleared the manager, this does nothing.
        /// </summary>
        protected override void OnExpanded(RoutedEventArgs e)
        {
            if (_treeViewAnimationManager != null)
            {
                _treeViewAnimationManager.StartAnimation(this, true);
            }
        }

        protected override void OnCollapsed(RoutedEventArgs e)
        {
            if (_treeViewAnimationManager != null)
            {
                _treeViewAnimationManager.StartAnimation(this, false);
            }
        }

    }
}
