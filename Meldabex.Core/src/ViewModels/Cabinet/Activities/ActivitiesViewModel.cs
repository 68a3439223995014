/*
 * Shows the current user's activity feed in pages of ten, together with a rating summary from the
 * public profile. LoadContent runs the first page load and the profile load at the same time, and
 * LoadMoreContent appends further pages starting from _offset. LoadActivity replaces OnUnbindCTS,
 * and the profile and later page requests take their token from whatever source is current then. A
 * profile passed in the navigation bundle is shown by Start and never fetched again.
 */
using MvvmCross;
using MvvmCross.Commands;
using MvvmCross.ViewModels;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;
using Meldabex.API;
using Meldabex.API.Models;
using Meldabex.API.Services;
using Meldabex.Core.Extentions;
using Meldabex.Core.Models.Bundles;

namespace Meldabex.Core.ViewModels.Cabinet.Activities
{
    public class ActivitiesViewModel : RefreshViewModel
    {
        #region constantss

        /// <summary>
        /// Page size; a page shorter than this ends paging.
        /// </summary>
        const int COUNT = 10;

        #endregion

        #region fields

        /// <summary>
        /// Number of items already fetched, where the next page starts; every full load resets it
        /// to zero.
        /// </summary>
        int _offset = 0;

        /// <summary>
        /// Supplied by the bundle or fetched once by LoadProfile; while it is set, LoadProfile
        /// makes no request.
        /// </summary>
        PublicProfile _publicProfile;

        #endregion

        #region properties

        IMvxCommand _selectionChangedCommand;
        public IMvxCommand SelectionChangedCommand
        {
            get => _selectionChangedCommand
                ?? (_selectionChangedCommand = new MvxCommand<ActivitiesItemViewModel>(OnItemSelectionExecute));
        }

        MvxObservableCollection<ActivitiesItemViewModel> _items;
        public MvxObservableCollection<ActivitiesItemViewModel> Items
        {
            get => _items;
            set
            {
                SetProperty(ref _items, value);
            }
        }

        string _rating;
        public string Rating
        {
            get { return _rating; }
            set { SetProperty(ref _rating, value); }
        }

        string _upvotes;
        public string Upvotes
        {
            get { return _upvotes; }
            set { SetProperty(ref _upvotes, value); }
        }

        string _downvotes;
        public string Downvotes
        {
            get { return _downvotes; }
            set { SetProperty(ref _downvotes, value); }
        }

        float _positiveDegree;
        public float PositiveDegree
        {
            get { return _positiveDegree; }
            set { SetProperty(ref _positiveDegree, value); }
        }

        bool _infoLoaded;
        public bool InfoLoaded
        {
            get { return _infoLoaded; }
            set { SetProperty(ref _infoLoaded, value); }
        }

        IUserService _apiService;
        public IUserService ApiService => _apiService ?? (_apiService = Mvx.Resolve<IUserService>());

        #endregion

        #region constructors

        public ActivitiesViewModel()
        {
            AnalyticsName = "Личный кабинет/Активность";
            Items = new MvxObservableCollection<ActivitiesItemViewModel>();
        }

        #endregion

        #region private methods


        /// <summary>
        /// Without an explicit navigation type the page clears the stack and pushes; a profile in
        /// the bundle spares LoadProfile its request.
        /// </summary>
        void InitFromBundle(ProfileBundle baseBundle)
        {
            VmNavigationType = baseBundle.NavigationType == Models.NavigationType.None
                ? Models.NavigationType.ClearAndPush
                : baseBundle.NavigationType;
            _publicProfile = baseBundle.Profile;
        }

        /// <summary>
        /// A refresh leaves Loading untouched. LoadActivity is started first and runs synchronously
        /// up to its API call, so the new OnUnbindCTS exists before LoadProfile reads its token.
        /// </summary>
        async Task LoadContent(bool reloading = false)
        {
            if (!reloading)
            {
                Loading = true;
            }

            await Task.WhenAll(LoadActivity(), LoadProfile());

            if (!reloading)
            {
                Loading = false;
            }
        }

        async Task LoadActivity()
        {
            // Restarts paging from the first item.
            _offset = 0;

            try
            {
                // Cancels the old source before replacing it, so requests that were given its
                // token see cancellation once a new load starts.
                if (OnUnbindCTS != null && !OnUnbindCTS.IsCancellationRequested)
                {
                    OnUnbindCTS.Cancel();
                }

                OnUnbindCTS = new CancellationTokenSource();
                
                try
                {
                    List<UserActivity> activities = await ApiService.LoadUserActivity(_offset, COUNT, OnUnbindCTS.Token);

                    if (!activities.IsNullOrEmpty())
                    {
                        IsEmpty = false;

                        // With COUNT at 10, a page of 10 keeps CanLoadMore true and moves _offset
                        // to 10, while a page of 7 stops further loading.
                        CanLoadMore = activities.Count >= COUNT;
                        _offset += activities.Count;

                        InvokeOnMainThread(() =>
                        {
                            // The collection is replaced as a whole on the main thread rather than
                            // cleared and refilled.
                            Items = new MvxObservableCollection<ActivitiesItemViewModel>(activities.Select(SetupItem));
                        });
                    }
                    else
                    {
                        // Clear runs on the main thread, like the replacement above.
                        InvokeOnMainThread(() => Items.Clear());
                        IsEmpty = true;
                    }
                }
                catch (OperationCanceledException)
                {
                    // A cancelled load returns quietly, leaving the items and IsEmpty as they
                    // were.
                    return;
                }
                catch (ConnectionBase.Exceptions.ConnectionException ex)
                {
                    OnConnectionException(ex);
                }
                catch (Exception ex)
                {
                    OnException(ex);
                }
            }
            catch (OperationCanceledException)
            {
                return;
            }
            catch (ConnectionBase.Exceptions.ConnectionException ex)
            {
                OnConnectionException(ex);
                // After an error outside the request, emptiness is judged from the items already
                // shown.
                IsEmpty =Items.IsNullOrEmpty();
            }
            catch (Exception ex)
            {
                OnException(ex);
                IsEmpty = Items.IsNullOrEmpty();
            }
        }

        /// <summary>
        /// Fetches the profile only when none is known yet, then fills the summary fields.
        /// </summary>
        async Task LoadProfile()
        {
            try
            {
                if (_publicProfile == null)
                {
                    _publicProfile = await ApiService.LoadPublicProfile(null, OnUnbindCTS.Token);
                    SetDataToVM();
                }
            }
            catch (OperationCanceledException)
            {
                return;
            }
            catch (ConnectionBase.Exceptions.ConnectionException ex)
            {
                OnConnectionException(ex);
            }
            catch (Exception ex)
            {
                OnException(ex);
            }
        }

        void OnItemSelectionExecute(ActivitiesItemViewModel item)
        {
        }

        ActivitiesItemViewModel SetupItem(UserActivity model)
        {
            return new ActivitiesItemViewModel(model);
        }

        /// <summary>
        /// Fills the rating summary when a profile is known; a missing Rating shows zeros.
        /// </summary>
        void SetDataToVM()
        {
            if (_publicProfile != null)
            {
                InfoLoaded = true;
                if (_publicProfile.Rating != null)
                {
                    Rating = _publicProfile.Rating.Value.ToAbbreviation();
                    Upvotes = _publicProfile.Rating.Upvotes.ToAbbreviation();
                    Downvotes = _publicProfile.Rating.Downvotes.ToAbbreviation();
                    int count = _publicProfile.Rating.Upvotes + _publicProfile.Rating.Downvotes;
                    // Share of upvotes: 30 up and 10 down give 0.75. With no votes the count is 0,
                    // so 0 is used instead of the NaN that 0/0 would give.
                    PositiveDegree = count > 0 ? (float)_publicProfile.Rating.Upvotes / (float)count : 0.0f;
                }
                else
                {
                    Rating = "0";
                    Upvotes = "0";
                    Downvotes = "0";
                    PositiveDegree = 0;
                }
            }
        }

        #endregion

        #region override methods

        protected override void InitFromBundle(IMvxBundle parameters)
        {
            SaveBundle = new MvxBundle(parameters.Data);
            ProfileBundle baseBundle = parameters.ReadAs<ProfileBundle>();
            InitFromBundle(baseBundle);
        }

        /// <summary>
        /// Refresh path: the same loads as the first start, without touching Loading.
        /// </summary>
        protected override Task ReloadContent() => LoadContent(reloading: true);

        /// <summary>
        /// Runs on a background task and does nothing once CanLoadMore is false. Each page is
        /// appended on the main thread, and an empty page ends paging.
        /// </summary>
        protected override Task LoadMoreContent()
            => Task.Run(async () =>
            {
                if (CanLoadMore)
                {
                    try
                    {
                        List<UserActivity> activities = await ApiService.LoadUserActivity(_offset, COUNT, OnUnbindCTS.Token);

                        if (!activities.IsNullOrEmpty())
                        {
                            CanLoadMore = activities.Count >= COUNT;
                            _offset += activities.Count;

                            InvokeOnMainThread(() =>
                            {
                                Items.AddRange(activities.Select(SetupItem).ToList());
                            });
                        }
                        else
                        {
                            CanLoadMore = false;
                        }
                    }
                    catch (ConnectionBase.Exceptions.ConnectionException ex)
                    {
                        OnConnectionException(ex);
                    }
                    catch (Exception ex)
                    {
                        OnException(ex);
                    }
                }
            });

        /// <summary>
        /// Loading starts in the background. A profile from the bundle is shown at once, and since
        /// LoadProfile skips known profiles, this is the only call that displays it.
        /// </summary>
        public override void Start()
        {
            base.Start();
            Task.Run(() => LoadContent());

            if (_publicProfile != null)
            {
                SetDataToVM();
            }
        }

        #endregion
    }
}
