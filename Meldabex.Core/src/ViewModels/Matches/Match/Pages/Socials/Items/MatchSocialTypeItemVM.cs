/*
 * Holds the paged post feed of one social network for a match and mixes ad banners into it.
 * LoadContent asks the socials service for the next COUNT posts, starting after those already
 * loaded. It turns each post into a view model for that network and appends them to Items.
 * ReloadContent clears the list and the offset first, while LoadMoreContent just carries on from
 * the current offset. Swarm feeds get no banners. Connection errors and other errors are passed to
 * the base class handlers and are not rethrown.
 */
using System;
using System.Linq;
using System.Threading.Tasks;
using MvvmCross;
using MvvmCross.ViewModels;
using Meldabex.API.Models;
using Meldabex.API.Services;
using Meldabex.Core.Models;
using Meldabex.Core.Services;
using Meldabex.Core.ViewModels.Frames;

namespace Meldabex.Core.ViewModels.Matches.Match.Pages.Socials.Items
{
    public class MatchSocialTypeItemVM : RefreshViewModel
    {
        const int ADS_FREQUENCY = 5;
        int _lastAdsPosition    = 0;
        /// <summary>
        /// Set back to zero by ReloadContent together with Items, and moved forward only after a
        /// batch has been appended.
        /// </summary>
        int _loadedCount        = 0;

        internal API.Models.Match Model { get; }

        /// <summary>
        /// Тип соц. сети
        /// </summary>
        public MatchSocialType Type { get; }

        private const int COUNT = 10;

        #region Observable Items
        private MvxObservableCollection<IAdFoxViewModel> _items;
        /// <summary>
        /// Список постов
        /// </summary>
        public MvxObservableCollection<IAdFoxViewModel> Items
        {
            get => _items;
            set => SetProperty(ref _items, value);
        }
        #endregion

        #region Services
        private IMatchSocialsService _apiService;
        public IMatchSocialsService ApiService => _apiService ?? (_apiService = Mvx.Resolve<IMatchSocialsService>());
        #endregion
        public MatchSocialTypeItemVM(MatchSocialType type, API.Models.Match model)
        {
            Model = model;
            Type = type;

            Items = new MvxObservableCollection<IAdFoxViewModel>();
        }

        /// <summary>
        /// Picks the item type for this feed's network. For any other network it returns null.
        /// </summary>
        private IAdFoxViewModel SetupItem(SocialContent model)
        {
            switch (Type)
            {
                case MatchSocialType.Instagram:
                    return new InstagramContentItemVM(model);
                case MatchSocialType.Twitter:
                    return new TwitterContentItemVM(model);
                case MatchSocialType.Swarm:
                    return new SwarmContentItemVM(model);
                default:
                    return null;
            }
        }

        /// <summary>
        /// Every network other than Instagram maps to the Twitter banner position.
        /// </summary>
        private AFBannerPosition GetPosition(MatchSocialType socialType)
        {
            if (socialType == MatchSocialType.Instagram) return AFBannerPosition.MatchInstagram;
            else return AFBannerPosition.MatchTwitter;
        }

        protected override Task LoadMoreContent() => LoadContent();
        protected override Task ReloadContent()
        {
            Items.Clear();
            _loadedCount = 0;
            return LoadContent();
        }

        public Task LoadContent()
        {
            // The work runs on a thread pool thread, so Items is changed away from the caller's
            // thread.
            return Task.Run(async () =>
            {
                try
                {
                    // The offset is the number of posts loaded so far, banners not counted.
                    var contents = await ApiService.LoadSocials(Model.Id, Type, _loadedCount, COUNT);
                    // Paging continues only when a full page of COUNT (10) posts came back. For
                    // example, 7 posts or an empty result set CanLoadMore to false.
                    CanLoadMore = contents.IsNullOrEmpty() || contents.Count < COUNT ? false : true;

                    var posts = contents.Select(SetupItem).ToList();

					if (Type != MatchSocialType.Swarm)
					{
						// Banners are inserted into the new batch before it is appended. The
						// current Items and a frequency of 5 are passed along with the batch.
						posts.InsertBanners(Items, GetPosition(Type), adsFrequency: ADS_FREQUENCY);
					}

	                Items.AddRange(posts);
	                // This adds the number of posts from the service, not the number of posts plus
	                // banners.
	                _loadedCount += contents.Count;
                }
                catch (ConnectionBase.Exceptions.ConnectionException ex)
                {
                    OnConnectionException(ex);
                }
                catch (Exception ex)
                {
                    OnException(ex);
                }
            });
        }
    }
}
