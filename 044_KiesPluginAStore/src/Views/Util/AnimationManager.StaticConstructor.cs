/*
 * Gives the class-wide CurrStoryBoard an empty Storyboard once, before any AnimationManager member
 * is first used.
 */
namespace Kies.Plugin.AStore.Views.Util
{
    using System;
    using System.Windows;
    using System.Windows.Controls;
    using System.Windows.Media.Effects;
    using System.Windows.Media.Animation;

    public partial class AnimationManager
    {

        static AnimationManager()
        {
            CurrStoryBoard = new Storyboard();
        }
    }
}
