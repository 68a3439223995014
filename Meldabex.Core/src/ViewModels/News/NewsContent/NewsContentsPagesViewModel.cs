/*
 * Hosts a set of NewsContentPageViewModel pages, one per text news item, and tracks which page is
 * current. InitFromBundle stores the category, the list models already loaded and the selected
 * item's ID. Start then builds one page per model on a background task and moves CurrentPage to
 * the selected one. Reaching the last page executes MoreCommand. LoadMoreContent fetches the
 * category's next batch from _offset and appends the new text items as further pages. Share acts
 * on whichever page is current.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using System.Threading.Tasks;
using System.Windows.Input;
using ConnectionBase.Exceptions;
using MvvmCross;
using MvvmCross.Commands;
using MvvmCross.Navigation;
using MvvmCross.ViewModels;
using Xamarin.Essentials;
using Meldabex.API.Models;
using Meldabex.API.Services;
using Meldabex.Core.Extentions;
using Meldabex.Core.Models;
using Meldabex.Core.Models.Bundles;

namespace Meldabex.Core.ViewModels.News.NewsContent
{
    using News = Meldabex.API.Models.News;

    public class NewsContentsPagesViewModel : RefreshViewModel
    {
        /// <summary>
        /// Items requested per call. A response shorter than this ends paging.
        /// </summary>
        private const int NEWS_COUNT = 10;

        /// <summary>
        /// Server offset for the next request. It starts at the number of models passed in and
        /// grows by each response's full count.
        /// </summary>
        private int _offset;
        private string _currentCategoryId;
        private ICommand _pageChangedCommand;
        private ICommand _shareCommand;
        private int _currentPage;
        private ObservableCollection<NewsContentPageViewModel> _items;
        private INewsService _apiService;
        /// <summary>
        /// Models handed over by the listing. They are used to skip duplicates when more news
        /// arrives, and are not extended with appended items.
        /// </summary>
        private List<News> Models { get; set; }
        private string SelectedModelId { get; set; }

        public ICommand PageChangedCommand => _pageChangedCommand ??
                                              (_pageChangedCommand = new MvxCommand<int>(OnPageChanged));

        public ICommand ShareCommand => _shareCommand ??
                                        (_shareCommand = new MvxCommand(OnShareExecute));
        
        public int CurrentPage
        {
            get => _currentPage;
            set
            {
                _currentPage = value;
                RaisePropertyChanged(() => this.CurrentPage);
            }
        }
        
        public ObservableCollection<NewsContentPageViewModel> Items
        {
            get => _items;
            set
            {
                _items = value;
                RaisePropertyChanged(() => this.Items);
            }
        }

        protected INewsService ApiService => _apiService ??
                                           (_apiService = Mvx.Resolve<INewsService>());

        public NewsContentsPagesViewModel()
        {
            Items = new ObservableCollection<NewsContentPageViewModel>();
        }

        private void InitFromBundle(NewsContentPagesBundle parameters)
        {
            VmNavigationType =
                parameters.NavigationType == NavigationType.Undefine ? NavigationType.Push : parameters.NavigationType;
            _currentCategoryId = parameters.CategoryID;
            Models = parameters.Models;
            // CurrentModel is dereferenced without a check, so the bundle must carry a selected
            // model.
            SelectedModelId = parameters.CurrentModel.ID;
        }

        private void LoadNews()
        {
            Loading = true;
            var dataSource = new ObservableCollection<NewsContentPageViewModel>();
            // The index starts at -1 and is pre-incremented, so pages get 0, 1, 2… matching their
            // positions in Items.
            var index = -1;
            Models.ForEach(x =>
            {
                dataSource.Add(SetupItem(x, ++index));
            });
            // A whole new collection is assigned, so the view gets one Items change instead of one
            // per page.
            Items = dataSource;   
            _offset = Items.Count;
            // FindIndex gives -1 when the selected ID is missing from Models, and CurrentPage then
            // stays at -1.
            CurrentPage = Models.FindIndex(x => x.ID == SelectedModelId);
            Loading = false;
        }
        
        private NewsContentPageViewModel SetupItem(News model, int index)
        {
            var result = new NewsContentPageViewModel() { PageIndex = index };
            // Each page is initialised in place with its model and InsideScreen navigation rather
            // than navigated to.
            result.Init(new NewsContentPageBundle(model, NavigationType.InsideScreen));
            return result;
        }

        private void OnPageChanged(int page)
        {
            CurrentPage = page;
            // Example: with 10 pages, moving to page 9 requests more. The CanLoadMore check in
            // LoadMoreContent stops further requests once a short batch has arrived.
            if (page == Items.Count - 1)
            {
                MoreCommand.Execute();
            }
        }

        private async void OnShareExecute()
        {
            // The range check covers CurrentPage being -1 when the selected item was not found.
            if (Items != null && _currentPage >= 0 && _currentPage < Items.Count)
            {
                // Any share failure is caught and dropped, so the async void handler never lets an
                // exception escape.
                try
                {
                    var model = Items[_currentPage];
                    await Xamarin.Essentials.Share.RequestAsync(new ShareTextRequest
                    {
                        Text = model.Title,
                        Uri = model.WebUrl
                    });
                }
                catch
                {
                }
            }
        }

        protected override void InitFromBundle(IMvxBundle parameters)
        {
            var bundle = parameters.ReadAs<NewsContentPagesBundle>();
            InitFromBundle(bundle);
        }

        protected override Task ReloadContent()
        {
            // A refresh has no effect here; a finished task is returned straight away.
            return Task.FromResult(string.Empty);
        }

        protected override async Task LoadMoreContent()
        {
            if (CanLoadMore)
            {
                try
                {
                    var news = await ApiService.LoadNewsInCategory(_currentCategoryId, _offset, NEWS_COUNT, OnUnbindCTS.Token);
                    if (!news.IsNullOrEmpty())
                    {
                        // Example: 10 items returned keeps paging on, while 7 stops it.
                        CanLoadMore = news.Count >= NEWS_COUNT;
                        var dataSource = new ObservableCollection<NewsContentPageViewModel>(Items);
                        // Numbering continues from the last existing page, so the new PageIndex
                        // values follow on.
                        var index = Items.Count - 1;
                        // Only text items are kept, and any whose ID is already in Models is
                        // dropped. Items appended by earlier loads are not part of this check.
                        news
                        .Where(x => x.Type == NewsType.Text && Models.All(m => m.ID != x.ID))
                        .ForEach(x =>
                        {
                            dataSource.Add(SetupItem(x, ++index));
                        });
                        Items = dataSource;
                        // The offset grows by the whole response, filtered items included, so the
                        // next request starts after all of them.
                        _offset += news.Count;
                    }
                    else
                    {
                        CanLoadMore = false;
                    }
                }
                catch (ConnectionException e)
                {
                    OnConnectionException(e);
                }
                catch (Exception e)
                {
                    OnException(e);
                }
            }
        }
        
        public override void Start()
        {
            base.Start();
            // Page building runs on a thread-pool task, so Start returns before Items is filled.
            Task.Run(() =>
            {
                LoadNews();
            });

        }
    }
}
