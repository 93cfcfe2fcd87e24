/*
 * Alternates between two styles for consecutive items of an items control. A counter kept across
 * calls is reset when the first item is styled and then incremented, so odd counts get
 * DefaultStyle and even counts get AlternateStyle. The alternation holds only if containers are
 * styled in item order, starting from the first item.
 */
using System.Windows.Controls;
using System.Windows;

namespace Kies.UI.Util
{
    public class MdiStyleSelector : StyleSelector
    { 
        #region Field

        /// <summary>
        /// Running count shared by every SelectStyle call on this selector instance.
        /// </summary>
        private int m_nIndex = 0;

        #endregion Field

        #region Propertys

        private Style m_oDefaultStyle;
        public Style DefaultStyle
        {
            get { return m_oDefaultStyle; }
            set { m_oDefaultStyle = value; }
        }

        private Style m_oAlternateStyle;
        public Style AlternateStyle
        {
            get { return m_oAlternateStyle; }
            set { m_oAlternateStyle = value; }
        }

        #endregion Propertys

        #region Overrides

        public override Style SelectStyle(object item, DependencyObject container)
        {
            ItemsControl ic = ItemsControl.ItemsControlFromItemContainer(container);

            if (ic != null)
            {
                if (ic.Items != null)
                {
                    // Example: the first item resets the count to 0, which becomes 1, so it gets
                    // DefaultStyle; the second gets 2 and AlternateStyle; the third gets 3 and
                    // DefaultStyle again.
                    if (ic.Items.Count > 0 && item == ic.Items[0])
                        m_nIndex = 0;

                    m_nIndex++;

                    if (m_nIndex % 2 == 1)
                    {
                        return DefaultStyle;
                    }
                    else
                    {
                        return AlternateStyle;
                    }
                }
                else
                {
                    // With no owning items control or no items, no style is chosen and the counter
                    // is left unchanged.
                    return null;
                }
            }
            else
            {
                return null;
            }
        }

        #endregion Overrides
    }
}
