/*
 * Pages a player's news into Items and routes a tapped item by its news type. LoadContent asks for
 * NEWS_COUNT items starting at _offset, appends them and advances the offset. LoadMoreContent
 * reuses LoadContent for paging, while ReloadContent loads nothing. The news command opens the
 * main news list.
 */
using MvvmCross;
using MvvmCross.Commands;
using MvvmCross.ViewModels;
using System;
using System.Linq;
using System.Threading.Tasks;
using Xamarin.Essentials;
using Meldabex.API.Models;
using Meldabex.API.Services;
using Meldabex.Core.Models;
using Meldabex.Core.Models.Bundles;
using Meldabex.Core.Resources.Team;
using Meldabex.Core.ViewModels.News;
using Meldabex.Core.ViewModels.News.Items;
using Meldabex.Core.ViewModels.News.NewsContent;
using Meldabex.Core.ViewModels.PhotoNews.PhotoNewsContent;
using Meldabex.Core.ViewModels.Team.Person.Models;
using Meldabex.Core.ViewModels.VideoNews.VideoNewsContent;

namespace Meldabex.Core.ViewModels.Team.Person.Pages.Info.Items.News
{
    public class PersonInfoNewsItemVM : RefreshViewModel, IPersonInfoItemVM
    {
        public IMvxCommand SelectionChangedCommand => _selectionChangedCommand ??
                (_selectionChangedCommand = new MvxCommand<NewsItemVm>(OnItemSelected));
        public IMvxCommand NewsCommand => _newsCommand ??
                (_newsCommand = new MvxCommand(OnNewsCommandExecute));

        public PersonInfoType Type => PersonInfoType.News;
        public string Title => TeamResources.PersonNews;

        public string PlayerId { get; }

        public MvxObservableCollection<NewsItemVm> Items { get => _items; set => SetProperty(ref _items, value); }

        public ITeamsService ApiService => _apiService ?? (_apiService = Mvx.Resolve<ITeamsService>());

        private IMvxCommand _selectionChangedCommand;
        private IMvxCommand _newsCommand;
        private MvxObservableCollection<NewsItemVm> _items;
        private ITeamsService _apiService;
        private int _offset;
        private const int NEWS_COUNT = 10;

        public PersonInfoNewsItemVM(string playerId)
        {
            PlayerId = playerId;
            Items = new MvxObservableCollection<NewsItemVm>();
        }

        private void OnItemSelected(NewsItemVm item)
        {
            switch (item.Model.Type)
            {
                case NewsType.News:
                    // Opens the news pager with every loaded item of type News, so the reader can
                    // move among them; the first argument is the literal "0".
                    ShowViewModel<NewsContentsPagesViewModel>(new NewsContentPagesBundle("0", item.Model, Items.Where(x => x.Model.Type == NewsType.News).Select(x => x.Model).ToList()));
                    break;
                case NewsType.Photo:
                    ShowViewModel<PhotoNewsContentViewModel>(new PhotoNewsContentBundle(item.Model.GalleryID, NavigationType.Push));
                    break;
                case NewsType.Video:
                    // Video items reuse PhotoNewsContentBundle and carry the gallery id just as
                    // photo items do.
                    ShowViewModel<VideoNewsContentViewModel>(new PhotoNewsContentBundle(item.Model.GalleryID, NavigationType.Push));
                    break;
                case NewsType.Youtube:
                case NewsType.CompanyNews:
                case NewsType.ClubNews:
                    // Web-hosted types open the external browser only when a URL is present, and
                    // the call is not awaited. Types not listed here do nothing.
                    if (!item.Model.WebUrl.IsNullOrEmtpy())
                    {
                        Browser.OpenAsync(item.Model.WebUrl);
                    }
                    break;
            }
        }

        private void OnNewsCommandExecute()
        {
            this.ShowViewModel<NewsViewModel>(new BaseBundle(NavigationType.ClearAndPush));
        }

        protected override Task LoadMoreContent()
        {
            return LoadContent();
        }

        protected override Task ReloadContent()
        {
            // Returns an already completed task, so a refresh leaves the loaded items and _offset
            // as they are.
            return Task.FromResult(string.Empty);
        }

        internal async Task LoadContent()
        {
            try
            {
                // Example: from offset 0 the call returns 10 items, so the offset becomes 10 and
                // CanLoadMore is true. The next call returns 4, so the offset becomes 14 and
                // CanLoadMore turns false.
                var result = await ApiService.LoadPlayerNews(PlayerId, _offset, NEWS_COUNT);
                // A null or empty result changes neither Items, _offset nor CanLoadMore.
                if (!result.IsNullOrEmpty())
                {
                    Items.AddRange(result.Select(x => new NewsItemVm(x)));
                    _offset += result.Count;
                    CanLoadMore = result.Count >= NEWS_COUNT;
                }
            }
            catch (Exception e)
            {
                // Every failure, connection errors included, goes to OnException.
                OnException(e);
            }
        }

        internal Task LoadMore() => LoadMoreContent();
    }
}
