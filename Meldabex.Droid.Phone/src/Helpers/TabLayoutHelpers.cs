/*
 * Makes each tab only as wide as its content by setting its layout weight to 0 and its width to
 * WRAP_CONTENT. This expects the TabLayout's first child to be a LinearLayout holding one
 * LinearLayout per tab; any other structure makes a cast yield null and throws
 * NullReferenceException.
 */
using Android.Widget;
using AndroidX.Core.View;
using Google.Android.Material.Tabs;

namespace Meldabex.Droid.Phone.Helpers
{
    public static class TabLayoutHelpers
    {
        public static void MakeTabsWrapContent(this TabLayout tabLayout)
        {
            for (int i = 0; i < tabLayout.TabCount; i++)
            {
                var layout = (tabLayout.GetChildAt(0) as LinearLayout).GetChildAt(i) as LinearLayout;
                var layoutParams = layout.LayoutParameters as LinearLayout.LayoutParams;
                layoutParams.Weight = 0;
                layoutParams.Width = LinearLayout.LayoutParams.WrapContent;
                layout.LayoutParameters = layoutParams;
            }
        }
    }
}
