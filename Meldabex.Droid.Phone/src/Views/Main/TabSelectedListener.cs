/*
 * Passes a single delegate to TabLayout's listener interface. Selecting and reselecting a tab both
 * call it, and unselecting does nothing.
 */
using System;
using Google.Android.Material.Tabs;

namespace Meldabex.Droid.Phone.Views.Main
{
    class TabSelectedListener : Java.Lang.Object, TabLayout.IOnTabSelectedListener
    {
        readonly Action<TabLayout.Tab> tabSelectedHandler;

        public TabSelectedListener(Action<TabLayout.Tab> tabSelectedHandler)
        {
            this.tabSelectedHandler = tabSelectedHandler;
        }

        /// <summary>
        /// Reselecting routes to the same handler, so tapping the active tab repeats its action.
        /// </summary>
        public void OnTabReselected(TabLayout.Tab tab)
        {
            tabSelectedHandler?.Invoke(tab);
        }

        public void OnTabSelected(TabLayout.Tab tab)
        {
            tabSelectedHandler(tab);
        }

        public void OnTabUnselected(TabLayout.Tab tab)
        {
        }
    }
}
