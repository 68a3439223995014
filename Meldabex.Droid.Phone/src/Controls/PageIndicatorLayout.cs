using Android.Content;
using Android.Views;
using Android.Widget;

namespace Meldabex.Droid.Phone.Controls
{
    /// <summary>
    /// A row of dots under a pager, one per page, with the current page's dot selected.
    /// </summary>
    public partial class PageIndicatorLayout : LinearLayout
    {
        public PageIndicatorLayout(Context context) : base(context)
        {
        }

        /// <summary>The page whose dot is selected; -1 while there are no pages.</summary>
        public int SelectedItem { get; private set; } = -1;

        /// <summary>Makes one dot per page and selects the given page's dot.</summary>
        public void InitPaging(int count, int selectedItem)
        {
            RemoveAllViews();
            for (var i = 0; i < count; i++)
                AddView(new View(Context));
            SelectedItem = -1;
            ChangeSelectedItem(selectedItem);
        }

        /// <summary>Selects the dot of the page; a position with no dot is ignored.</summary>
        public void ChangeSelectedItem(int position)
        {
            if (position < 0 || position >= ChildCount)
                return;
            SelectedItem = position;
        }
    }
}
