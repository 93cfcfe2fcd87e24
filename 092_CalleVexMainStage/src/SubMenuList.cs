/*
 * An observable collection of menu items that each hold only a display name. A new SubMenuList
 * fills itself with ten fixed entries, "Widget 01" to "Widget 10", so it never starts empty, and
 * later additions or removals raise change notifications to bound views.
 */
using System.Collections.ObjectModel;

namespace CalleVex.MainStage
{
    public class MainMenuItem
    {
        public MainMenuItem(string name)
        {
            MenuName = name;
        }

        public string MenuName { get; set; }
    }

    public class SubMenuList : ObservableCollection<MainMenuItem>
    {
        public SubMenuList()
        {
            Add(new MainMenuItem("Widget 01"));
            Add(new MainMenuItem("Widget 02"));
            Add(new MainMenuItem("Widget 03"));
            Add(new MainMenuItem("Widget 04"));
            Add(new MainMenuItem("Widget 05"));
            Add(new MainMenuItem("Widget 06"));
            Add(new MainMenuItem("Widget 07"));
            Add(new MainMenuItem("Widget 08"));
            Add(new MainMenuItem("Widget 09"));
            Add(new MainMenuItem("Widget 10"));
        }
    }
}
