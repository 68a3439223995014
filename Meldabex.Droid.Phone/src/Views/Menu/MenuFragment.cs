/*
 * Shows the "More" tab as one recycler that flattens menu groups into rows, with a header and a
 * footer around groups. Once the view exists, the fragment builds a grouped adapter that expands
 * each group into its Items and picks layouts through MenuItemTemplateSelector. Each time the
 * adapter creates a view holder it calls InitializeItemSearch, which wires focus, keyboard and
 * command handling onto search rows only.
 */
using System.Linq;
using Android.Util;
using Android.Views;
using Android.Views.InputMethods;
using Android.Widget;
using AndroidX.RecyclerView.Widget;
using MvvmCross.DroidX.RecyclerView;
using Meldabex.Core.ViewModels.Menu;
using Meldabex.Core.ViewModels.Menu.Items;
using Meldabex.Droid.Phone.Adapters.FlatGroupAdapter;
using Meldabex.Droid.Phone.Base.Interfaces;
using Meldabex.Droid.Phone.Base.Listeners;
using Meldabex.Droid.Phone.Enums;
using Meldabex.Droid.Phone.Views._base;
using Meldabex.Droid.Phone.Views.TabBar;

namespace Meldabex.Droid.Phone.Views.Menu;

public class MenuFragment : MeldabexCommonFragment<MenuViewModel>, ITabFragment
{
    private MvxRecyclerView _recycler;

    public Core.ViewModels.TabBar.Items.TabType TabType => Core.ViewModels.TabBar.Items.TabType.More;

    public MenuFragment() : base(Resource.Layout.menu)
    {
        StatusBarType = StatusBarType.Cyan;
    }

    /// <summary>
    /// _recycler is assigned only here, so ScrollToTop called before the view exists does nothing,
    /// because of the null-conditional call.
    /// </summary>
    public override void OnViewCreated(View view, Android.OS.Bundle savedInstanceState)
    {
        base.OnViewCreated(view, savedInstanceState);

        _recycler = view.FindViewById<MvxRecyclerView>(Resource.Id.menu_recycler);

        // The child selector casts with as and expects every top-level item to be a group. A group
        // holding a user row gets no header, and a group holding a search row gets no footer. For
        // example, a group of [search item] shows a header but no footer.
        var adapter = new FlatGroupMvxAdapter(item => (item as MenuGroupItemVM).Items, new MenuItemTemplateSelector(), BindingContext)
        {
            HasHeader = item => 
                item is MenuGroupItemVM menuGroupItem &&
                !menuGroupItem.Items.Any(item2 => item2 is UserMenuItemVM),
            HasFooter = item => 
                item is MenuGroupItemVM menuGroupItem &&
                !menuGroupItem.Items.Any(itemVm => itemVm is MenuSearchItemVM)
        };
        // The hook is attached before the adapter is assigned, so holders created on the first
        // layout also pass through InitializeItemSearch.
        adapter.TuneViewHolderOnCreate += InitializeItemSearch;
        _recycler.Adapter = adapter;
    }

    public void ScrollToTop()
    {
        _recycler?.ScrollToPosition(0);
    }
    
    /// <summary>
    /// This runs once per created holder, not on every bind. The handlers therefore read
    /// DataContext when the event fires, because a recycled holder may by then show a different
    /// item.
    /// </summary>
    private void InitializeItemSearch(RecyclerView.ViewHolder viewHolder, int viewType)
    {
        switch (viewType)
        {
            case Resource.Layout.menu_item_search:
               
               var searchEditText = viewHolder.ItemView.FindViewById<EditText>(Resource.Id.search_edit_text);
               var clearSearchImageView = viewHolder.ItemView.FindViewById<ImageView>(Resource.Id.clear_search_image_view);
               var searchFrameLayout = viewHolder.ItemView.FindViewById<FrameLayout>(Resource.Id.search_frame);

               var onEditorActionListener = new OnEditorActionListener((v, actionId, e) => 
               {
                   // Returning false for any other action leaves that action to the default editor
                   // handling.
                   if (actionId != ImeAction.Search)
                       return false;

                   var searchItemVm = (MenuSearchItemVM)(viewHolder as MvxRecyclerViewHolder).DataContext;
                   
                   searchItemVm.SearchCommand.Execute(null);

                   (Activity as ICommonActivity)?.HideKeyboard();

                   // Clearing focus raises FocusChange, which switches the icon back to the loupe.
                   searchEditText.ClearFocus();

                   return true;
               });
               
               searchEditText.SetOnEditorActionListener(onEditorActionListener);
               
               searchEditText.FocusChange += (sender, e) =>
               {
                  // The icon shows what a tap on the frame will do: a cross clears the search
                  // while the field is focused, and a loupe starts a search otherwise.
                  if (e.HasFocus)
                     clearSearchImageView.SetImageResource(Resource.Drawable.cross_circle);
                  else
                     clearSearchImageView.SetImageResource(Resource.Drawable.loupe);
               };
               
               searchFrameLayout.Click += (s, e) =>
               {
                  var searchItemVm = (MenuSearchItemVM)(viewHolder as MvxRecyclerViewHolder).DataContext;
                  
                  // A tap on the frame toggles the field. When it is focused, the search is
                  // cleared, the keyboard is hidden and focus is dropped; otherwise the field
                  // takes focus and the keyboard opens on it.
                  if (searchEditText.HasFocus)
                  {
                     searchItemVm.ClearCommand.Execute(null);
                     
                     (Activity as ICommonActivity)?.HideKeyboard();

                     searchEditText.ClearFocus();
                  }
                  else
                  {
                     searchEditText.RequestFocus();
                      
                     (Activity as ICommonActivity)?.ShowKeyboard(searchEditText);
                  }
               };
               
               break;
        }
    }
}
