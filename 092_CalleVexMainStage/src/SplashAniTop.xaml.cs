/*
 * Code-behind for a splash animation control; the constructor only loads its XAML content.
 */
using System.Windows;
using System.Windows.Controls;
using System.Windows.Ink;
using System.Windows.Media.Animation;

namespace CalleVex.MainStage
{
    public partial class SplashAniTop: UserControl
    {
        public SplashAniTop()
        {
            InitializeComponent();
        }            
    }
}
