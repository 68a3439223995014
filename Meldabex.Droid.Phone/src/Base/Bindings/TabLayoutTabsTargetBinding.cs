using System.Collections.Generic;
using Google.Android.Material.Tabs;
using MvvmCross.Binding.Bindings.Target;

namespace Meldabex.Droid.Phone.Base.Bindings
{
    /// <summary>
    /// The "Tabs" target of a TabLayout: one tab per title, in order, in place of the tabs it had.
    /// </summary>
    public class TabLayoutTabsTargetBinding : MvxTargetBinding<TabLayout, IEnumerable<string>>
    {
        public TabLayoutTabsTargetBinding(TabLayout target) : base(target)
        {
        }

        protected override void SetValue(IEnumerable<string> value)
        {
            Target.RemoveAllTabs();
            foreach (var title in value ?? new string[0])
                Target.AddTab(Target.NewTab().SetText(title));
        }
    }
}
