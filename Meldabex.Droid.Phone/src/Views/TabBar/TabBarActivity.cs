/*
 * Abstract base activity for the tab bar. CreateView inflates the bound tab bar layout, paints it
 * white, sets it as the content and then calls OnViewCreated. OnViewCreated lays out the tab
 * recycler as a five-column grid. Subclasses can replace the layout or the setup by overriding
 * InflateView or OnViewCreated.
 */
using Android.App;
using Android.Graphics;
using Android.Views;
using Android.Widget;
using AndroidX.RecyclerView.Widget;
using MvvmCross.DroidX.RecyclerView;
using MvvmCross.Platforms.Android.Binding.BindingContext;
using Meldabex.Core.ViewModels.TabBar;
using Meldabex.Droid.Phone.Base;

namespace Meldabex.Droid.Phone.Views.TabBar
{
    [Activity]
    public abstract class TabBarActivity : CommonActivity<TabBarViewModel>
    {
        protected virtual View InflateView()
        {
            return this.BindingInflate(Resource.Layout.activity_tabbar, null);
        }

        protected virtual void CreateView()
        {
            // Inflated through the binding inflater, so the view is bound to the activity's view
            // model before it is shown.
            var view = InflateView();
            view.SetBackgroundColor(Color.White);
            SetContentView(view);
            OnViewCreated(view);
        }

        protected virtual void OnViewCreated(View view)
        {
            var recyclerView = view.FindViewById<MvxRecyclerView>(Resource.Id.tabView);
            // Five tabs per row. The null-conditional call skips this for a layout that has no
            // tabView.
            recyclerView?.SetLayoutManager(new GridLayoutManager(recyclerView.Context, 5, (int)Orientation.Vertical, false));
        }
    }
}
