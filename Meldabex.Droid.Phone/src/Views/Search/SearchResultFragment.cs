/*
 * Search screen with a text field, a clear or close button beside it, a strip of search categories
 * and a mixed results list. InitializeSearch wires the field: the keyboard's Search action runs
 * SearchCommand, and the side button either clears the query or focuses the field, depending on
 * focus. InitializeAdapters binds both recyclers, asks for more results when the last row becomes
 * visible, and scrolls back to the top when results become showable. The two helpers at the end
 * pair each focus change with hiding or showing the keyboard through the host activity.
 */
using Android.Content;
using Android.OS;
using Android.Runtime;
using Android.Views;
using Android.Views.InputMethods;
using Android.Widget;
using AndroidX.RecyclerView.Widget;
using MvvmCross.DroidX.RecyclerView;
using MvvmCross.ViewModels;
using Meldabex.Core.ViewModels.Matches.Items;
using Meldabex.Core.ViewModels.News.Items;
using Meldabex.Core.ViewModels.Search;
using Meldabex.Core.ViewModels.Search.Items;
using Meldabex.Droid.Phone.Adapters;
using Meldabex.Droid.Phone.Adapters.TemplateSelectors;
using Meldabex.Droid.Phone.Adapters.ViewHolders;
using Meldabex.Droid.Phone.Base.Listeners;
using Meldabex.Droid.Phone.Views._base;
using Meldabex.Droid.Phone.Views.ViewHolders.Search;

namespace Meldabex.Droid.Phone.Views.Search
{
    public class SearchResultFragment : MeldabexCommonFragment<SearchResultViewModel>
    {
        private EditText _searchEditText;
        private ImageView _clearSearchImageView;
        private FrameLayout _clearSearchImageContainer;

        public SearchResultFragment() : base(Resource.Layout.searchresult)
        {
            StatusBarType = Enums.StatusBarType.White;
        }

        public override void OnViewCreated(View view, Bundle savedInstanceState)
        {
            base.OnViewCreated(view, savedInstanceState);

            // The empty handler makes the root view clickable, so taps on blank space are taken by
            // it.
            view.Click += (_, _) => { };

            InitializeSearch(view);
            InitializeAdapters(view);
        }

        private void InitializeAdapters(View view)
        {
            var searchCategoriesRecyclerView = view.FindViewById<MvxRecyclerView>(Resource.Id.searchCategoriesRecyclerView);
            var searchResultRecyclerView = view.FindViewById<MvxRecyclerView>(Resource.Id.searchResultRecyclerView);
            // The category strip uses the bindable adapter with a single template for
            // SearchCategoryViewModel items.
            searchCategoriesRecyclerView.Adapter = new RecycleViewBindableAdapter((MvvmCross.Platforms.Android.Binding.BindingContext.IMvxAndroidBindingContext)BindingContext);
            searchCategoriesRecyclerView.ItemTemplateSelector = new TemplateSelector()
                .AddElement<SearchCategoryViewModel, SearchCategoryViewHolder>(Resource.Layout.item_search_category);
            
            // Results use the refreshing adapter bound to the view model, with nodata_news shown
            // for an empty result.
            searchResultRecyclerView.Adapter = new RefreshRecyclerAdapter(BindingContext, ViewModel, noDataTemplateId: Resource.Layout.nodata_news);
            // Photo and video news reuse the news layout and view holder. Matches, podcast
            // episodes and people each get their own layout.
            searchResultRecyclerView.ItemTemplateSelector = new TypeByResourceTemplateSelector()
                .AddElement<NewsItemVm, NewsItemViewHolder>(Resource.Layout.item_news)
                .AddElement<Core.ViewModels.PhotoNews.Items.PhotoNewsItemVm, NewsItemViewHolder>(Resource.Layout.item_news)
                .AddElement<Core.ViewModels.VideoNews.Items.VideoNewsItemVm, NewsItemViewHolder>(Resource.Layout.item_news)
                .AddElement<MatchItemVM, MatchItemViewHolder>(Resource.Layout.item_match)
                .AddElement<Core.ViewModels.Media.Items.Podcasts.Items.EpisodeItemViewModel, SearchPodcastNewEpisodeItemViewHolder>(Resource.Layout.item_search_podcast_episode)
                .AddElement<Core.ViewModels.Search.Items.PersonSearchViewModel, MvxRecyclerViewHolder>(Resource.Layout.item_search_person);
            
            // Kept in a local so the scroll handler asks the same manager that is set on the list
            // below.
            var linearLayoutManager = new LinearLayoutManager(RequireContext());
            // On every scroll, MoreCommand runs if the last visible row is the last item: with 20
            // results, that is position 19. The check repeats on each scroll event while that row
            // stays in view.
            searchResultRecyclerView.ScrollChange += (_, _) =>
            {
                if (linearLayoutManager.FindLastVisibleItemPosition() == ViewModel.SearchResultItems.Count - 1)
                    ViewModel.MoreCommand.Execute();
            };
            searchResultRecyclerView.SetLayoutManager(linearLayoutManager);


            // Each time CanShowResult changes to true, the list smoothly scrolls to its first row,
            // so a new result set starts at the top.
            ViewModel.PropertyChanged += (_, args) =>
            {
                if (args.PropertyName == nameof(SearchResultViewModel.CanShowResult) && ViewModel.CanShowResult)
                {
                    searchResultRecyclerView.SmoothScrollToPosition(0);
                }

            };
        }

        private void InitializeSearch(View view)
        {
            _searchEditText = view.FindViewById<EditText>(Resource.Id.searchEditText);
            _clearSearchImageView = view.FindViewById<ImageView>(Resource.Id.clearSearchImage);
            _clearSearchImageContainer = view.FindViewById<FrameLayout>(Resource.Id.clearSearchImageContainer);

            var onEditorActionListener = new OnEditorActionListener(
                (_, actionId, _) =>
                {
                    // Only the keyboard's Search action is handled. Returning false leaves every
                    // other action to the default handling.
                    if (actionId != ImeAction.Search)
                    {
                        return false;
                    }

                    // Runs the search, then drops focus and hides the keyboard. Returning true
                    // marks the action as handled.
                    ViewModel.SearchCommand.Execute();
                    ClearSearchFocus();
                    return true;
                });
            _searchEditText.SetOnEditorActionListener(onEditorActionListener);
            // While the field has focus the side icon is a close glyph, otherwise a grey clear
            // glyph. This matches what a tap on it does below.
            _searchEditText.FocusChange += (_, e) =>
            {
                if (e.HasFocus)
                {
                    _clearSearchImageView.SetImageResource(Resource.Drawable.ic_search_close);
                }
                else
                {
                    _clearSearchImageView.SetImageResource(Resource.Drawable.search_ic_clear_grey);
                }
            };
            // With focus, a tap clears the query through ClearCommand and leaves the field.
            // Without focus, it focuses the field and opens the keyboard.
            _clearSearchImageContainer.Click += (_, _) =>
            {
                if (_searchEditText.HasFocus)
                {
                    ViewModel.ClearCommand.Execute();
                    ClearSearchFocus();
                }
                else
                {
                    RequestSearchFocus();
                }
            };
        }

        /// <summary>
        /// The keyboard is hidden only if the host activity implements ICommonActivity. The focus
        /// is cleared in any case.
        /// </summary>
        private void ClearSearchFocus()
        {
            (Activity as Base.Interfaces.ICommonActivity)?.HideKeyboard();
            _searchEditText.ClearFocus();
        }

        /// <summary>
        /// Focus is taken first, then the activity is asked to show the keyboard for this field.
        /// </summary>
        private void RequestSearchFocus()
        {
            _searchEditText.RequestFocus();
            (Activity as Base.Interfaces.ICommonActivity)?.ShowKeyboard(_searchEditText);
        }
    }
}
