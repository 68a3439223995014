/*
 * Runs the match chat page. It holds messages newest-first in Items, fills them through the match
 * messenger API and lets the user write, reply to and send a comment. A full load or
 * pull-to-refresh replaces the list, load-more appends older pages at the end, and new-message
 * polling inserts newer ones at the front. Each API call cancels OnUnbindCTS and creates a new one
 * first, so starting any request cancels whichever request is still waiting on the old token.
 * Reply state lives in _replyToMessage and is kept in step with the "@username, " prefix of
 * Comment.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;
using MvvmCross;
using MvvmCross.Commands;
using MvvmCross.Plugin.Messenger;
using MvvmCross.ViewModels;
using Meldabex.API.Models;
using Meldabex.API.Services;
using Meldabex.Core.Models;
using Meldabex.Core.Models.Bundles;
using Meldabex.Core.Services;
using Meldabex.Core.ViewModels._base;
using Meldabex.Core.ViewModels.Cabinet.Profile;
using Meldabex.Core.ViewModels.Matches.Match.Models;
using Timer = System.Threading.Timer;

namespace Meldabex.Core.ViewModels.Matches.Match.Pages.Messenger
{
    /// <summary>
    /// matche/{matchId}/messenger
    /// </summary>
    public class MatchMessengerPageViewModel : RefreshViewModel, IMatchPageViewModel
    {
        /// <summary>
        /// Page size. A page that returns exactly 30 messages sets CanLoadMore, while 12 messages
        /// clears it.
        /// </summary>
        private const int COUNT = 30;
        #region Fields and Properties

        private MessengerMessage                      _replyToMessage;
        private bool                                  _loadingUserPublicProfile;
        private Timer                                 _updateTimer;
        private MvxObservableCollection<MatchMessengerItemViewModel> _items;
        private IMvxCommand _sendCommentCommand;
        public IMvxCommand SendCommentCommand
            => _sendCommentCommand ?? (_sendCommentCommand =
                                           new MvxCommand<MatchMessengerItemViewModel>(OnSendCommentExecute));

        private bool _sendingAvailable;
        private string _comment;
        private IMatchMessengerService _apiService;
        private IUserService _userService;
        public bool Started => _started;
        public Meldabex.API.Models.Match Model { get; }

        public MatchPageType Type => MatchPageType.Messenger;
        
        private bool                                  _started;
        private bool                                  _loadingNewMessages;


        public bool LoadingNewMessages
        {
            get => _loadingNewMessages;
            set => SetProperty(ref _loadingNewMessages, value);
        }
        public MvxObservableCollection<MatchMessengerItemViewModel> Items { get => _items; set => SetProperty(ref _items, value); }
        public bool SendingAvailable { get => _sendingAvailable; set => SetProperty(ref _sendingAvailable, value); }
        public string Comment 
        {
            get => _comment;
            // Every assignment, including those from OnReply and sending, runs CheckComment after
            // the value is stored.
            set
            {
                SetProperty(ref _comment, value);
                CheckComment();
            }
        }

        public IMatchMessengerService ApiService => _apiService ?? (_apiService = Mvx.Resolve<IMatchMessengerService>());

        public IUserService UserService => _userService ?? (_userService = Mvx.Resolve<IUserService>());

        #endregion

        public MatchMessengerPageViewModel(Meldabex.API.Models.Match model)
        {
            Model                              = model;
            SendingAvailable              = false;
            Items = new MvxObservableCollection<MatchMessengerItemViewModel>();
        }

        /// <summary>
        /// Skips a tick while any load is running. Otherwise it stops the timer and fetches only
        /// newer messages when the list has items, or does a full load when it is empty.
        /// </summary>
        private void TimerCheckNewMessages(object state)
        {
            if (!Reloading && !Loading && !LoadingNewMessages)
            {
                StopTimer();

                if (Items != null && Items.Any())
                {
                    Task.Run(LoadNewContent);
                }
                else
                {
                    Task.Run(() => LoadContent());
                }
            }
        }

        /// <summary>
        /// When reloading is true the caller manages the busy state, so Loading is left untouched.
        /// Pull-to-refresh and the post-send refresh both pass true.
        /// </summary>
        private async Task LoadContent(bool reloading = false)
        {
            if (!reloading)
            {
                Loading = true;
            }

            try
            {
                if (OnUnbindCTS != null && !OnUnbindCTS.IsCancellationRequested)
                {
                    OnUnbindCTS.Cancel();
                }
                
                OnUnbindCTS = new CancellationTokenSource();

                var messages = await ApiService.LoadMatchMessages(Model.Id, null, COUNT, OnUnbindCTS.Token);

                // Replaces the whole collection on the main thread; an empty result clears the
                // list instead.
                if (!messages.IsNullOrEmpty())
                {
                    CanLoadMore = messages.Count >= COUNT;

                    InvokeOnMainThread(() => Items = new MvxObservableCollection<MatchMessengerItemViewModel>(messages.Select(SetupItem)), true);
                }
                else
                {
                    Items.Clear();
                }

                StartTimer();
            }
            catch (OperationCanceledException){  }
            catch (ConnectionBase.Exceptions.ConnectionException e)
            {
                OnConnectionException(e);
                StopTimer();
            }
            catch (Exception e)
            {
                OnException(e);
                StopTimer();
            }

            if (!reloading)
            {
                Loading = false;
            }
        }

        private async void OnSendCommentExecute(MatchMessengerItemViewModel item)
        {
            // An empty comment sends nothing. The item argument is not read.
            if (Comment.IsNullOrEmpty())
            {
                return;
            }
            
            Loading = true;
            
            try
            {
                if (OnUnbindCTS != null && !OnUnbindCTS.IsCancellationRequested)
                {
                    OnUnbindCTS.Cancel();
                }
                
                OnUnbindCTS = new CancellationTokenSource();
                
                var sendResult = await ApiService.SendMatchMessages(new MessengerPostMessage
                                                                    {
                                                                        MatchId    = Model.Id,
                                                                        Text       = Comment,
                                                                        ResponseTo = _replyToMessage?.Id
                                                                    }, OnUnbindCTS.Token);

                if (sendResult != null)
                {
                    // Clearing the comment also drops _replyToMessage, because an empty string
                    // does not start with "@username".
                    Comment = string.Empty;

                    // With messages already shown, only newer ones are fetched. With none, a full
                    // load runs with reloading set, so this method's own Loading flag is the one
                    // that gets reset.
                    if (Items != null && Items.Any())
                    {
                        await LoadNewContent();
                    }
                    else
                    {
                        await LoadContent(true);
                    }
                }
            }
            catch (OperationCanceledException){  }
            catch (ConnectionBase.Exceptions.ConnectionException e)
            {
                OnConnectionException(e);
                StopTimer();
            }
            catch (Exception e)
            {
                OnException(e);
                StopTimer();
            }

            Loading = false;
        }

        private void CheckComment()
        {
            // Example: after replying to "ann", editing the text to "hi" removes the "@ann"
            // prefix, so the reply target is forgotten. Uses ordinal comparison.
            if (_replyToMessage != null && !Comment.StartsWith(GetChatNick(_replyToMessage), StringComparison.Ordinal))
            {
                _replyToMessage = null;
            }

            // Reassigning re-enters the setter and calls this method again. The text is then
            // exactly 500 characters, so the recursion stops.
            if (Comment.Length > 500)
            {
                Comment = Comment.Substring(0, 500);
            }
        }

        private MatchMessengerItemViewModel SetupItem(MessengerMessage model)
        {
            return new MatchMessengerItemViewModel(model, OnReply, OnOpenProfile);
        }
        
        private void OnReply(MessengerMessage message)
        {
            if (_replyToMessage != null)
            {
                Comment = Comment?.Replace(GetChatNick(_replyToMessage), string.Empty)?.TrimStart(' ', ',');
            }
            
            _replyToMessage = message;

            Comment = GetChatNick(message) + ", " + Comment;
        }

        /// <summary>
        /// The flag ignores new profile requests while one is loading.
        /// </summary>
        private void OnOpenProfile(string nickname)
        {
            if (!_loadingUserPublicProfile)
            {
                Task.Run(() => TryToOpenProfile(nickname));
            }
        }

        private string GetChatNick(MessengerMessage message)
        {
            return "@" + message?.Username;
        }

        private async Task TryToOpenProfile(string nickname)
        {
            if (nickname.IsNullOrEmpty())
            {
                return;
            }
            
            _loadingUserPublicProfile = true;
            Loading                   = true;

            if (OnUnbindCTS != null && !OnUnbindCTS.IsCancellationRequested)
            {
                OnUnbindCTS.Cancel();
            }

            OnUnbindCTS = new CancellationTokenSource();

            try
            {
                var publicProfile =
                    await UserService.LoadPublicProfile(nickname.Trim(' ').TrimStart('@'), OnUnbindCTS.Token);

                if (publicProfile != null)
                {
                    ShowViewModel<ProfileViewModel>(new ProfileBundle(publicProfile, NavigationType.DoublePush));
                }
            }
            catch (Exception)
            {
            }

            Loading = false;
            _loadingUserPublicProfile = false;
        }

        protected override Task ReloadContent()
        {
            return LoadContent(true);
        }

        /// <summary>
        /// Uses the id of the last and oldest item as the anchor to fetch the next older page, then
        /// appends it on the main thread. An empty page turns off further loading.
        /// </summary>
        protected override Task LoadMoreContent()
        {
            return Task.Run(async () =>
            {
                if (CanLoadMore)
                {
                    try
                    {
                        if (OnUnbindCTS != null && !OnUnbindCTS.IsCancellationRequested)
                        {
                            OnUnbindCTS.Cancel();
                        }

                        OnUnbindCTS = new CancellationTokenSource();
                        
                        var messages = await ApiService.LoadMatchMessages(Model.Id, Items.Last().Model.Id, COUNT, OnUnbindCTS.Token);

                        if (!messages.IsNullOrEmpty())
                        {
                            CanLoadMore = messages.Count >= COUNT;

                            InvokeOnMainThread(() => Items.AddRange(messages.Select(SetupItem).ToList()), true);
                        }
                        else
                        {
                            CanLoadMore = false;
                        }
                    }
                    catch (ConnectionBase.Exceptions.ConnectionException e)
                    {
                        OnConnectionException(e);
                    }
                    catch (Exception e)
                    {
                        OnException(e);
                    }
                }
            });
        }

        /// <summary>
        /// Uses the id of the first and newest item as the anchor. ReplaceRange with index 0 and
        /// count 0 inserts the new messages at the front without removing any.
        /// </summary>
        private async Task LoadNewContent()
        {
            LoadingNewMessages = true;
            
            try
            {
                if (OnUnbindCTS != null && !OnUnbindCTS.IsCancellationRequested)
                {
                    OnUnbindCTS.Cancel();
                }
                
                OnUnbindCTS = new CancellationTokenSource();

                var messages = await ApiService.LoadNewMatchMessages(Model.Id, Items.First().Model.Id, OnUnbindCTS.Token);

                if (!messages.IsNullOrEmpty())
                {
                    InvokeOnMainThread(() => Items.ReplaceRange(messages.Select(SetupItem), 0, 0), true);
                }

                StartTimer();
            }
            catch (ConnectionBase.Exceptions.ConnectionException e)
            {
                OnConnectionException(e);
            }
            catch (Exception e)
            {
                OnException(e);
            }

            LoadingNewMessages = false;
        }

        private void StartTimer()
        {
        }

        /// <summary>
        /// Disposes and forgets the timer. Calling it twice does nothing more.
        /// </summary>
        private void StopTimer()
        {
            if (_updateTimer != null)
            {
                _updateTimer.Dispose();

                _updateTimer = null;
            }
        }

        /// <summary>
        /// Starts the first load on a background thread and marks the page started without waiting
        /// for that load.
        /// </summary>
        public override void Start()
        {
            base.Start();
            Task.Run(() => LoadContent());
            _started = true;
        }
        public override void Unbind()
        {
            // The timer is stopped before base unbind, so no tick starts a load on an unbound
            // page.
            StopTimer();
            
            base.Unbind();
        }
    }
}
