/*
 * A button that, when constructed, looks up the OrangeGelButton component resource keyed to its
 * own type and uses it as its style.
 */
namespace StoreUI_ko_KR
{
    using System.Windows;
    using System.Windows.Controls;

    public class GelButton : Button
    {
        public GelButton()
        {
            ComponentResourceKey key = new ComponentResourceKey(typeof(GelButton), "OrangeGelButton");
            this.Style = (Style)this.TryFindResource(key);
        }
    }
}
