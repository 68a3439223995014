/*
 * Hosts the media section as a set of tabs. InitFromBundle stores the navigation bundle and
 * navigation type. Start builds the news and TV tabs, adding a podcasts tab only under a Russian
 * culture, and starts every tab's InitAsync at once. Loading is cleared when all of those tasks
 * have finished. Setting SelectedIndex marks exactly the matching tab as selected and reports that
 * tab's screen to Firebase analytics.
 */
using System.Collections.Generic;
using MvvmCross.ViewModels;
using System.Linq;
using System.Threading.Tasks;
using ConnectionBase.Exceptions;
using MvvmCross.Commands;
using MvvmCross.Navigation;
using Meldabex.API.Services;
using Meldabex.Core.Extentions;
using Meldabex.Core.Managers.Podcasts;
using Meldabex.Core.Models;
using Meldabex.Core.ViewModels.Media.Abstract;
using Meldabex.Core.ViewModels.Media.Items;
using Meldabex.Core.ViewModels.Media.Items.Podcasts;

namespace Meldabex.Core.ViewModels.Media
{
    public class MediaViewModel : BasePageViewModel

    {
        private readonly INewsService _apiService;
        private readonly IMediaService _mediaService;
        private readonly IYandexMetricaService _metricaService;
        private readonly IPodcastsManager _podcastsManager;
        
        public MediaViewModel(INewsService apiService,
            IMediaService mediaService,
            IYandexMetricaService metricaService,
            IPodcastsManager podcastsManager)
        {
            _apiService = apiService;
            _mediaService = mediaService;
            _metricaService = metricaService;
            _podcastsManager = podcastsManager;
            
            Tabs = new MvxObservableCollection<BaseMediaTabViewModel>();
        }
        
        private MvxObservableCollection<BaseMediaTabViewModel> _tabs;
        public MvxObservableCollection<BaseMediaTabViewModel> Tabs
        {
            get => _tabs;
            set => SetProperty(ref _tabs, value);
        }
        
        private BaseMediaTabViewModel _currentTab;
        public BaseMediaTabViewModel CurrentTab
        {
            get => _currentTab;
            set => SetProperty(ref _currentTab, value);
        }
        
        private int selectedIndex;
        public int SelectedIndex
        {
            get => selectedIndex;
            set
            {
                // The field is set before the loop, so an index outside the tab range leaves every
                // tab unselected. The property change is raised even when the value is the same.
                selectedIndex = value;
                if (Tabs != null)
                {
                    for (int i = 0; i < Tabs.Count; i++)
                    {
                        var isSelected = selectedIndex == i;
                        Tabs[i].IsSelected = isSelected;
                        if (isSelected)
                        {
                            var track = Tabs[i];
                            // Only the newly selected tab is reported. If FirebaseAnalytics is
                            // null, reporting is skipped.
                            FirebaseAnalytics?.SetScreenNameAndClass(track.AnalyticsName, track.AnalyticsClass);
                        }
                    }
                }
                
                RaisePropertyChanged(() => SelectedIndex);
            }
        }

        protected override void InitFromBundle(IMvxBundle parameters)
        {
            SaveBundle = new MvxBundle(parameters.Data);
            
            var navParameters = parameters.ReadAs<Models.Bundles.BaseBundle>();
            // An Unknown navigation type from the bundle is replaced with ClearAndPush.
            VmNavigationType = navParameters.NavigationType == NavigationType.Unknown ? Models.NavigationType.ClearAndPush : navParameters.NavigationType;
        }
        
        public override void Start()
        {
            base.Start();

            var tabs = new List<BaseMediaTabViewModel>
            {
                new MediaNewsTabViewModel(_apiService) {IsSelected = true},
                new MediaMeldabexTvTabViewModel(_mediaService)
            };

            if (AppSettings.SettingsCulture.IsRussianLanguage())
            {
                tabs.Add(new MediaPodcastsTabViewModel(_podcastsManager));
            }
            
            Tabs.AddRange(tabs);
            
            Loading = true;
            // The continuation runs whether the tab loads succeed or fault, so Loading is always
            // cleared. Start returns without waiting for it.
            Task.WhenAll(tabs.Select(tab => tab.InitAsync())).ContinueWith((task, param) => { return Loading = false; }, null).ConfigureAwait(false);
        }

        public override void ViewAppeared()
        {
            base.ViewAppeared();

            // The news-view event is sent only while the current tab is the news tab.
            if (CurrentTab is MediaNewsTabViewModel)
            {
                _metricaService.TrackEvent("view_news");
            }
        }
    
    }
}
