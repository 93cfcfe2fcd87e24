/*
 * Declares a tooltip control that adds a Title string and a HasTitle flag as dependency properties
 * for its template to bind to. It also routes its default style lookup to this type instead of
 * ToolTip. HasTitle defaults to true, while Title defaults to null.
 */
namespace CalleVex.Widget.AStore.Views.Controls
{
    #region using directives

    using System.Windows;
    using System.Windows.Controls;

    #endregion using directives

    /// <summary>
    /// A-Store Tooltip
    /// </summary>
    public class AStoreToolTip : ToolTip
    {
        #region Title Property, HasTitle Property

        /// <summary>
        /// Title Property
        /// </summary>
        public static readonly DependencyProperty TitleProperty = DependencyProperty.Register("Title", typeof(string), typeof(AStoreToolTip), new PropertyMetadata());


        /// <summary>
        /// HasTitle Property
        /// </summary>
        public static readonly DependencyProperty HasTitleProperty = DependencyProperty.Register("HasTitle", typeof(bool), typeof(AStoreToolTip), new PropertyMetadata(true));


        #endregion Title Property, HasTitle Property

        #region Property

        /// <summary>
        /// Title
        /// </summary>
        public string Title
        {
            get
            {
                return (string)GetValue(TitleProperty);
            }
            set
            {
                SetValue(TitleProperty, value);
            }
        }

        /// <summary>
        /// HasTitle
        /// </summary>
        public bool HasTitle
        {
            get
            {
                // True unless set otherwise, per the registered default. The flag and Title are
                // independent, so HasTitle stays true even when Title is null.
                return (bool)GetValue(HasTitleProperty);
            }
            set
            {
                SetValue(HasTitleProperty, value);
            }
        }

        #endregion Property

        #region Override Method

        static AStoreToolTip()
        {
            // Lets a style keyed to AStoreToolTip supply the default template instead of the base
            // ToolTip style.
            FrameworkElement.DefaultStyleKeyProperty.OverrideMetadata(typeof(AStoreToolTip), new FrameworkPropertyMetadata(typeof(AStoreToolTip)));
        }

        #endregion Override Method
    }
}
