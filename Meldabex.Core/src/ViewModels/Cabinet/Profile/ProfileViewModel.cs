/*
 * Shows a public user profile taken from the navigation bundle. Start fills the bound properties
 * straight from that profile when one is present; otherwise LoadContent fetches it by Id from the
 * user service. SetDataToVM copies nickname, photo, city, rating figures and social links, then
 * starts loading the user's last visited matches. ReloadContent reloads the profile without
 * toggling Loading. Tapping a match opens its match page, and tapping a social button opens its
 * link through the social service.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;
using ConnectionBase.Exceptions;
using MvvmCross;
using MvvmCross.Commands;
using MvvmCross.ViewModels;
using Meldabex.API.Models;
using Meldabex.API.Services;
using Meldabex.Core.Extentions;
using Meldabex.Core.Models.Bundles;
using Meldabex.Core.Services;
using Meldabex.Core.ViewModels._base;
using Meldabex.Core.ViewModels.Matches.Items;
using Meldabex.Core.ViewModels.Matches.Match;

namespace Meldabex.Core.ViewModels.Cabinet.Profile
{
    public class ProfileViewModel : RefreshViewModel
    {
        /// <summary>
        /// This is the profile being shown. It is set from the bundle, replaced by each completed
        /// LoadContent, and read by SetDataToVM.
        /// </summary>
        private PublicProfile _publicProfile;


        private IMvxCommand _selectionChangedCommand;
        public IMvxCommand SelectionChangedCommand => _selectionChangedCommand ??
            (_selectionChangedCommand = new MvxCommand<MatchItemVM>(OnItemSelectionExecute));


        private IMvxCommand _socialSelectionChangedCommand;
        public IMvxCommand SocialSelectionChangedCommand => _socialSelectionChangedCommand ??
            (_socialSelectionChangedCommand = new MvxCommand<SocialButton>(OnSocialItemSelectionExecute));

        public string PageTitle { get; private set; }
        private MvxObservableCollection<MatchItemVM> _items;
        public MvxObservableCollection<MatchItemVM> Items
        {
            get => _items;
            set => SetProperty(ref _items, value);
        }


        private List<SocialButton> _socialLinks;
        public List<SocialButton> SocialLinks
        {
            get => _socialLinks;
            set => SetProperty(ref _socialLinks, value);
        }

        private string _nickname;
        public string Nickname
        {
            get => _nickname;
            set => SetProperty(ref _nickname, value);
        }

        private string _city;
        public string City
        {
            get => _city;
            set => SetProperty(ref _city, value);
        }

        private string _photoUrl;
        public string PhotoUrl
        {
            get => _photoUrl;
            set => SetProperty(ref _photoUrl, value);
        }

        private string _rating;
        public string Rating
        {
            get => _rating;
            set => SetProperty(ref _rating, value);
        }

        private string _upvotes;
        public string Upvotes
        {
            get => _upvotes;
            set => SetProperty(ref _upvotes, value);
        }

        private string _downvotes;
        public string Downvotes
        {
            get => _downvotes;
            set => SetProperty(ref _downvotes, value);
        }

        private float _positiveDegree;
        public float PositiveDegree
        {
            get => _positiveDegree;
            set => SetProperty(ref _positiveDegree, value);
        }

        private bool _infoLoaded;
        public bool InfoLoaded
        {
            get => _infoLoaded;
            set => SetProperty(ref _infoLoaded, value);
        }

        private IUserService _apiService;
        public IUserService ApiService => _apiService ?? (_apiService = Mvx.Resolve<IUserService>());


        public ProfileViewModel()
        {
            AnalyticsName = "Профиль";
            SocialLinks = new List<SocialButton>();

            Items = new MvxObservableCollection<MatchItemVM>();

            // CanLoadMore stays false for this page, and LoadMoreContent has no work to do.
            CanLoadMore = false;
        }

        private void InitFromBundle(ProfileBundle baseBundle)
        {
            // A bundle with no navigation type falls back to ClearAndPush.
            VmNavigationType = baseBundle.NavigationType == Models.NavigationType.None ? Models.NavigationType.ClearAndPush : baseBundle.NavigationType;
            _publicProfile = baseBundle.Profile;

            if(baseBundle.Profile != null)
            {
                // The title comes only from the bundle's profile. SetDataToVM does not update it
                // after a reload.
                PageTitle = _publicProfile.Nickname;
            }
        }

        private void OnSocialItemSelectionExecute(SocialButton obj)
        {
            // The button type is mapped back to SocialType; see SocialHelper for how unmatched
            // types map.
            Mvx.Resolve<ISocialService>().OpenLink(obj.Link,
                SocialHelper.ToSocialType(obj.Type));
        }

        private async Task LoadContent(bool reloading = false)
        {
            // Reloads leave Loading alone; only a first load sets and clears it.
            if(!reloading)
            {
                Loading = true;
            }


            try
            {
                // Any request still using the old token is signalled to cancel before a new source
                // replaces it. The cancelled call then ends in the silent
                // OperationCanceledException catch instead of overwriting newer data.
                if (OnUnbindCTS != null && !OnUnbindCTS.IsCancellationRequested)
                {
                    OnUnbindCTS.Cancel();
                }

                OnUnbindCTS = new CancellationTokenSource();

                // The fetched profile replaces the current one. If the result is null, SetDataToVM
                // leaves the bound properties unchanged.
                _publicProfile = await ApiService.LoadPublicProfile(_publicProfile.Id, OnUnbindCTS.Token);


                SetDataToVM();
            }
            catch(OperationCanceledException) { }
            catch (ConnectionException cEx)
            {
                OnConnectionException(cEx);
            }
            catch (Exception ex)
            {
                OnException(ex);
            }

            

            if(!reloading)
            {
                Loading = false;
            }
        }

        private void SetDataToVM()
        {
            if (_publicProfile != null)
            {
                // InfoLoaded becomes true once a non-null profile is present, and nothing in this
                // class sets it back to false.
                InfoLoaded = true;

                Nickname = _publicProfile.Nickname;
                PhotoUrl = _publicProfile.PhotoUrl;
                City = _publicProfile.City;

                if (_publicProfile.Rating != null)
                {
                    Rating = _publicProfile.Rating.Value.ToAbbreviation();
                    Upvotes = _publicProfile.Rating.Upvotes.ToAbbreviation();
                    Downvotes = _publicProfile.Rating.Downvotes.ToAbbreviation();

                    // PositiveDegree is the share of upvotes: 30 up and 10 down give 30 / 40 =
                    // 0.75. With no votes it is 0, which avoids 0/0.
                    var sum = _publicProfile.Rating.Upvotes + _publicProfile.Rating.Downvotes;

                    PositiveDegree = sum > 0 ? (float)_publicProfile.Rating.Upvotes / (float)sum : 0;
                }
                else
                {
                    // Without rating data, every figure reads zero.
                    Rating = "0";
                    Upvotes = "0";
                    Downvotes = "0";
                    PositiveDegree = 0;
                }
                    
                

                // A null or empty Socials list keeps the previous SocialLinks instead of clearing
                // them.
                if (_publicProfile.Socials?.Any() ?? false)
                {
                    SocialLinks = new List<SocialButton>(_publicProfile.Socials.Select(p => new SocialButton(p)));
                }
                

                // Started without awaiting. LoadLastVisitedMatches sets Loading and handles its
                // own errors.
                LoadLastVisitedMatches(_publicProfile.Id);
            }
        }

        /// <summary>
        /// async void, so callers cannot await it. It is not given OnUnbindCTS, so a newer
        /// LoadContent does not cancel it.
        /// </summary>
        private async void LoadLastVisitedMatches(string id)
        {
            Loading = true;

            try
            {
                var matches = await ApiService.LoadLastVisitedMatches(id);

                // A null or empty result still replaces Items with an empty collection, so matches
                // from a previous profile do not linger.
                if (!matches.IsNullOrEmpty())
                {
                    Items = new MvxObservableCollection<MatchItemVM>(matches.Select(x => new MatchItemVM(x)));
                }
                else Items = new MvxObservableCollection<MatchItemVM>();
            }
            catch (ConnectionException cEx)
            {
                OnConnectionException(cEx);
            }
            catch (Exception ex)
            {
                OnException(ex);
            }

            Loading = false;
        }

        private MatchItemVM SetupItem(Match model)
        {
            return new MatchItemVM(model);
        }

        private void OnItemSelectionExecute(MatchItemVM item)
        {
            // Opens the match page with DoublePush navigation, using the Id of the tapped item's
            // model.
            ShowViewModel<MatchViewModel>(new MatchBundle(Models.NavigationType.DoublePush, item.Model.Id));
        }




        #region BaseViewModel implementation

        protected override void InitFromBundle(IMvxBundle parameters)
        {
            SaveBundle = new MvxBundle(parameters.Data);

            var baseBundle = parameters.ReadAs<ProfileBundle>();

            InitFromBundle(baseBundle);
        }

        protected override Task ReloadContent()
        {
            // Passes true so that a reload does not toggle Loading.
            return LoadContent(true);
        }

        protected override Task LoadMoreContent()
        {
            // Returns a null task; CanLoadMore is set false in the constructor.
            return null;
        }

        public override void Start()
        {
            base.Start();


            // When the bundle carries a profile, the view is filled synchronously with no network
            // call; otherwise the load runs on a worker thread.
            if(_publicProfile == null)
            {
                Task.Run(() => LoadContent());
            }
            else
            {
                SetDataToVM();
            }

            
        }

        #endregion
    }
}
