/*
 * Drives the onboarding slides. The constructor builds a fixed list of five slides from resource
 * strings, and ChangeSlideCommand keeps PageIndex in step with the slide position. Start then
 * requests the closest match and the first news items in parallel with one shared cancellation
 * token. Each request sends its own failures to the base exception handlers.
 */
using System;
using System.Collections.Generic;
using System.Threading;
using System.Threading.Tasks;
using ConnectionBase.Exceptions;
using MvvmCross.Commands;
using MvvmCross.Plugin.Messenger;
using MvvmCross.ViewModels;
using Meldabex.Core.Models;
using Meldabex.Core.Models.Bundles;
using Meldabex.Core.Resources.Onboarding;
using Meldabex.API.Services;
using Meldabex.Core.Extentions;

namespace Meldabex.Core.ViewModels.Onboarding
{
    public class OnboardingViewModel : BasePageViewModel
    {
        /// <summary>
        /// The number of news items requested, starting at offset 0.
        /// </summary>
        const int NEWS_COUNT = 3;
        #region Variables
        private List<BaseOnboardingItemVm> _items;
        /// <summary>
        /// Set only through ChangeSlideCommand, from the position that the command receives.
        /// </summary>
        private int _pageIndex;
        private string _buttonNextTitle;
        #endregion

        #region Services

        protected IMatchesService MatchesApiService { get; }
        protected INewsService NewsApiService { get; }
        protected IBannersService BannersApiService { get; }

        #endregion

        #region Properties

        public List<BaseOnboardingItemVm> Items
        {
            get { return _items; }
            set { SetProperty(ref _items, value); }
        }

        #endregion

        #region Commands

        /// <summary>
        /// Takes the new slide position and stores it in PageIndex.
        /// </summary>
        public MvxCommand<int> ChangeSlideCommand { get; }

        #endregion

        #region Properties

        public int PageIndex
        {
            get { return _pageIndex; }
            set { SetProperty(ref _pageIndex, value); }
        }

        public string ButtonNextTitle
        {
            get { return _buttonNextTitle; }
            set { SetProperty(ref _buttonNextTitle, value); }
        }

        #endregion

        #region CommandActions

        #region OnChangeSlide

        private void ChangeSlide(int position)
        {
            this.PageIndex = position;
        }

        #endregion

        #endregion

        #region Constructors

        public OnboardingViewModel(IMatchesService matchesService,
                                   INewsService newsApiService,
                                   IBannersService bannersApiService)
        {
            #region Items

            // The list order, not the resource names, sets the slide order: the Slide4 texts come
            // third and the Slide3 texts fourth.
            this.Items = new List<BaseOnboardingItemVm>
            {
                new BaseOnboardingItemVm
                {
                    // The first and fourth slides show the fun image, and the second and third
                    // show the first image. The second and last slides hide the third line and set
                    // no third string, and the last slide hides both images.
                    FirstStr = OnboardingResources.Slide1FirstStr,
                    SecondStr = OnboardingResources.Slide1SecondStr,
                    ThirdStr = OnboardingResources.Slide1ThirdStr,
                    ThirdHidden = false,
                    FunImageHidden = false,
                    FirstImageHidden = true
                },
                new BaseOnboardingItemVm
                {
                    FirstStr = OnboardingResources.Slide2FirstStr,
                    SecondStr = OnboardingResources.Slide2SecondStr,
                    ThirdHidden = true,
                    FunImageHidden = true,
                    FirstImageHidden = false
                },
                new BaseOnboardingItemVm
                {
                    FirstStr = OnboardingResources.Slide4FirstStr,
                    SecondStr = OnboardingResources.Slide4SecondStr,
                    ThirdStr = OnboardingResources.Slide4ThirdStr,
                    ThirdHidden = false,
                    FunImageHidden = true,
                    FirstImageHidden = false
                },
                new BaseOnboardingItemVm
                {
                    FirstStr = OnboardingResources.Slide3FirstStr,
                    SecondStr = OnboardingResources.Slide3SecondStr,
                    ThirdStr = OnboardingResources.Slide3ThirdStr,
                    ThirdHidden = false,
                    FunImageHidden = false,
                    FirstImageHidden = true
                },
                new BaseOnboardingItemVm
                {
                    FirstStr = OnboardingResources.Slide5FirstStr,
                    SecondStr = OnboardingResources.Slide5SecondStr,
                    ThirdHidden = true,
                    FunImageHidden = true,
                    FirstImageHidden = true,
                },
            };
            #endregion

            this.MatchesApiService = matchesService;
            this.NewsApiService = newsApiService;
            this.BannersApiService = bannersApiService;
            this.ButtonNextTitle = OnboardingResources.NextButton;
            // The navigation type is always ClearAndPush, and no bundle is read to change it.
            this.VmNavigationType = NavigationType.ClearAndPush;

            this.ChangeSlideCommand = new MvxCommand<int>(ChangeSlide);
        }

        #endregion

        #region Interface Implementation

        private async Task LoadFullContent()
        {
            // The token is read once, so both requests share it and are both cancelled together
            // with OnUnbindCTS.
            CancellationToken cancellationToken = OnUnbindCTS.Token;
            List<Task> loadData = new List<Task>()
            {
                LoadClosestMatchInfo(cancellationToken),
                LoadNews(cancellationToken)
            };

            // Each request catches every exception itself, so WhenAll completes without faulting
            // when one of them fails.
            await Task.WhenAll(loadData);
        }

        public override void Start()
        {
            base.Start();
            // Content loading starts in the background without being awaited.
            Task.Run(LoadFullContent);
        }

        async Task LoadClosestMatchInfo(CancellationToken cancellationToken)
        {
            try
            {
                var closestMatch = await MatchesApiService.LoadClosestMatch(cancellationToken);
            }
            catch (ConnectionException cex)
            {
                OnConnectionException(cex);
            }
            catch (Exception ex)
            {
                OnException(ex);
            }
        }

        async Task LoadNews(CancellationToken cancellationToken)
        {
            try
            {
                // The category argument is null, and items are requested from offset 0 with a
                // count of NEWS_COUNT.
                var news = await NewsApiService.LoadNewsInCategory(null, 0, NEWS_COUNT, cancellationToken);
            }
            catch (ConnectionException cex)
            {
                OnConnectionException(cex);
            }
            catch (Exception ex)
            {
                OnException(ex);
            }
        }

        #endregion
    }


}
