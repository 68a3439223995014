/*
 * Abstract view model for a comments page. Subclasses supply VMType, and the comments are loaded
 * for ContentId in pages of _countPerRequest, each page continuing from the id of the last loaded
 * item. Every comment becomes a BaseCommentsItemViewModel whose reply, vote and profile callbacks
 * lead back into this class. Loading, sending, voting, paging and profile lookups all share
 * _commentsCTS: each request cancels the previous token and creates a new one, so starting any of
 * them cancels one that is still running. Changes to the item list are made on the main thread,
 * and Unbind cancels and disposes the shared source.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;
using Acr.UserDialogs;
using ConnectionBase.Exceptions;
using MvvmCross;
using MvvmCross.Commands;
using MvvmCross.Plugin.Messenger;
using MvvmCross.ViewModels;
using Meldabex.API.Models;
using Meldabex.API.Services;
using Meldabex.Core.Models;
using Meldabex.Core.Models.Bundles;
using Meldabex.Core.Resources.Global;
using Meldabex.Core.Resources.News;
using Meldabex.Core.Resources.PhotoNews;
using Meldabex.Core.Resources.VideoNews;
using Meldabex.Core.Services;
using Meldabex.Core.ViewModels.Cabinet.Profile;
using Meldabex.Core.ViewModels._base;

namespace Meldabex.Core.ViewModels.Comment
{
    public abstract class BaseCommentsViewModel : RefreshViewModel
    {
        /// <summary>
        /// CheckComment cuts longer text to this size, so 600 typed characters keep only the first
        /// 500.
        /// </summary>
        public const int MAX_LENGTH = 500;

        protected CommentModel _replyToMessage;

        /// <summary>
        /// Set while TryToOpenProfile runs, and OnOpenProfile ignores taps while it is set.
        /// </summary>
        protected bool _loadingUserPublicProfile;

        /// <summary>
        /// A single source shared by every request; whichever request starts next cancels it and
        /// replaces it.
        /// </summary>
        protected CancellationTokenSource _commentsCTS;

        protected abstract CommentContentType VMType { get; }

        private IMvxCommand _sendCommentCommand;

        private string _contentId;
        private bool _loadingNewMessages;
        private MvxObservableCollection<BaseCommentsItemViewModel> _commentsItems;
        private bool _sendingAvailable;
        private string _comment;
        private string _commentsCount;
        private ICommentsService _commentsService;
        private IUserService _userService;

        /// <summary>
        /// Page size: a page shorter than this one tells the list that it has reached the end.
        /// </summary>
        protected int _countPerRequest = 10;

        public IMvxCommand SendCommentCommand => _sendCommentCommand ?? (_sendCommentCommand = new MvxCommand<BaseCommentsItemViewModel>(OnSendCommentExecute));

        /// <summary>
        /// Setting the id starts a load at once in the background. If a comments load is already
        /// running it is skipped (LoadingNewMessages).
        /// </summary>
        public string ContentId { get => _contentId; set { SetProperty(ref _contentId, value); Task.Run(() => LoadComments()); } }
        public bool LoadingNewMessages { get => _loadingNewMessages; set => SetProperty(ref _loadingNewMessages, value); }
        public MvxObservableCollection<BaseCommentsItemViewModel> CommentsItems { get => _commentsItems; set => SetProperty(ref _commentsItems, value); }
        public bool SendingAvailable { get => _sendingAvailable; set => SetProperty(ref _sendingAvailable, value); }
        /// <summary>
        /// Unequal values go through CheckComment, which stores the value, truncates it if needed
        /// and raises the change; an equal value does nothing.
        /// </summary>
        public string Comment { get => _comment; set { if (_comment != value) { CheckComment(value); } } }
        public string CommentsCount { get => _commentsCount; set => SetProperty(ref _commentsCount, value); }

        /// <summary>
        /// Uses the service passed to the constructor, and resolves one from the container only if
        /// that was null.
        /// </summary>
        public ICommentsService CommentsService => _commentsService ?? (_commentsService = Mvx.Resolve<ICommentsService>());

        public IUserService UserService => _userService ?? (_userService = Mvx.Resolve<IUserService>());

        public BaseCommentsViewModel(ICommentsService commentService)
        {
            _commentsService = commentService;

            _commentsCTS = new CancellationTokenSource();

            SendingAvailable = false;
            CommentsItems = new MvxObservableCollection<BaseCommentsItemViewModel>();
        }

        private async Task LoadComments(bool reloading = false)
        {
            // The page's own content load holds Loading too: only a comments load stops this one.
            if (LoadingNewMessages)
                return;

            LoadingNewMessages = Loading = true;

            try
            {
                // Cancels whatever request is still in flight so its results do not land after
                // this load.
                if (_commentsCTS != null && !_commentsCTS.IsCancellationRequested)
                {
                    _commentsCTS.Cancel();
                }
                _commentsCTS = new CancellationTokenSource();

                // When reloading, the first page replaces the items already in the list, and an
                // empty reload clears it.
                var lastId = reloading ? string.Empty : CommentsItems.LastOrDefault()?.Model.Id;

                // Without reloading on an empty list, LastOrDefault yields null and null is passed
                // as the starting id.
                var comments = await CommentsService.LoadComments(ContentId, VMType, lastId, _countPerRequest, _commentsCTS.Token);

                if (!comments.IsNullOrEmpty())
                {
                    // A full page of 10 means more may follow, while a page of 7 ends the paging.
                    CanLoadMore = comments.Count >= _countPerRequest;

                    // Item view models are built here, but the bound collection is changed only on
                    // the main thread.
                    var models = comments.Select(SetupCommentItem).ToList();

                    InvokeOnMainThread(() =>
                    {
                        if (reloading)
                            CommentsItems.ReplaceWith(models);
                        else
                            CommentsItems.AddRange(models);

                        UpdateCountLabel();
                    });
                }
                else
                {
                    if (reloading)
                        InvokeOnMainThread(() => CommentsItems.Clear());

                    CanLoadMore = false;
                }
            }
            catch (OperationCanceledException) { }
            catch (ConnectionException error) { OnConnectionException(error); }
            catch (Exception error) { OnException(error); }

            LoadingNewMessages = Loading = false;
        }

        private async void OnSendCommentExecute(BaseCommentsItemViewModel item)
        {
            // Ignores an empty comment, a send while Loading is set, or text that still equals one
            // of the placeholder strings.
            if (this.Comment.IsNullOrEmpty()
                || Loading
                || Comment == NewsResources.YourComment
                || Comment == VideoNewsResources.YourComment || Comment == PhotoNewsResources.YourComment)
                return;

            // Without a live session the alert is shown only while the view model is active, and
            // nothing is sent.
            if (!Mvx.Resolve<ISessionService>().Alive)
		    {
                if (IsActive)
                    UserDialogs.Alert(GlobalResources.NeedAuth);
                return;
		    }
            
            Loading = true;

            try
            {
                if (_commentsCTS != null && !_commentsCTS.IsCancellationRequested)
                {
                    _commentsCTS.Cancel();
                }
                _commentsCTS = new CancellationTokenSource();

                var comment = new CommentPostModel
                {
                    ContentId = ContentId,
                    Text = Comment,
                    ContentType = VMType,
                };

                await CommentsService.SendComment(comment, _commentsCTS.Token);

                // Clearing through the setter also clears _replyToMessage, because "" does not
                // start with "@username".
                this.Comment = string.Empty;

                // An empty list is fully reloaded from the start so the new comment appears in it.
                // When the list has already reached the end, paging is reopened and the next page
                // after the last id is fetched. Otherwise nothing is fetched here.
                if (CommentsItems.IsNullOrEmpty())
                {
                    Loading = false;
                    await LoadComments(true);
                }
                else
                {
                    if (!CanLoadMore)
                    {
                        CanLoadMore = true;
                        await LoadMoreContent();
                    }
                }
            }
            catch (OperationCanceledException) { }
            catch (ConnectionException error) { OnConnectionException(error); }
            catch (Exception error) { OnException(error); }

            Loading = false;
        }

        private void CheckComment(string value)
        {
            // Drops the reply target once the user edits away its prefix: after replying to "ann",
            // editing the text down to "@an" no longer starts with "@ann". The comparison is
            // ordinal.
            if (_replyToMessage != null && !value.StartsWith(GetChatNick(_replyToMessage), StringComparison.Ordinal))
                _replyToMessage = null;

            if (value.Length > MAX_LENGTH)
            {
                // The change is raised after truncation, so the bound input shows the shortened
                // text.
                _comment = value.Substring(0, MAX_LENGTH);
                RaisePropertyChanged(() => Comment);
                return;
            }

            _comment = value;
            RaisePropertyChanged(() => Comment);
        }

        /// <summary>
        /// Each item is wired to this view model's reply, vote and profile handlers.
        /// </summary>
        private BaseCommentsItemViewModel SetupCommentItem(CommentModel model) => new BaseCommentsItemViewModel(model, OnReply, OnVote, OnOpenProfile);

        /// <summary>
        /// Runs the vote on the thread pool without awaiting it. The rating returned by the service
        /// is written onto the item's model, and SetData then refreshes Rating and Positive.
        /// </summary>
        private void OnVote(BaseCommentsItemViewModel itemModel, CommentVoteType voteType) => Task.Run(async () =>
         {
             Loading = true;

             try
             {
                 if (_commentsCTS != null && !_commentsCTS.IsCancellationRequested)
                 {
                     _commentsCTS.Cancel();
                 }
                 _commentsCTS = new CancellationTokenSource();

                 var voteModel = new CommentVoteModel
                 {
                     ContentId = ContentId,
                     ContentType = VMType,
                     CommentId = itemModel.Model.Id,
                     VoteType = voteType
                 };

                 var result = await CommentsService.Vote(voteModel, _commentsCTS.Token);

                 var model = itemModel.Model;
                 model.Rating = result.Rating;
                 itemModel.SetData(model);
             }
             catch (OperationCanceledException) { }
             catch (ConnectionException error) { OnConnectionException(error); }
             catch (Exception error) { OnException(error); }

             Loading = false;
         });

        private void OnReply(CommentModel message)
        {
            _replyToMessage = message;
            // The prefix has the same "@username" form as GetChatNick, so CheckComment keeps the
            // reply target for this text, e.g. "@ann, ".
            this.Comment = $"{GetChatNick(message)}, ";
        }

        private void OnOpenProfile(string id)
        {
            // Ignores taps while a profile is loading; otherwise the load runs on the thread pool.
            if (_loadingUserPublicProfile)
                return;
            
            Task.Run(() => TryToOpenProfile(id));
        }

        /// <summary>
        /// A null message gives just "@".
        /// </summary>
        private string GetChatNick(CommentModel message) => $"@{message?.Username}";

        private async Task TryToOpenProfile(string id)
        {
            // An empty id returns before either flag is set.
            if (id.IsNullOrEmpty())
                return;
            
            _loadingUserPublicProfile = true;
            Loading = true;

            if (_commentsCTS != null && !_commentsCTS.IsCancellationRequested)
            {
                _commentsCTS.Cancel();
            }
            _commentsCTS = new CancellationTokenSource();
            
            try
            {
                // Strips spaces and every leading '@', so both "@ann" from a nickname and a plain
                // "ann" look up the same user.
                var user = await UserService.LoadPublicProfile(id.Trim(' ').TrimStart('@'), _commentsCTS.Token);

                // Navigates only when a profile comes back; every failure is swallowed without an
                // alert.
                if (user != null)
                    ShowViewModel<ProfileViewModel>(new ProfileBundle(user, NavigationType.DoublePush));
            }
            catch (Exception)
            { }
            
            Loading = false;
            _loadingUserPublicProfile = false;
        }

        protected virtual void UpdateCountLabel()
        {
            // Counts the loaded items only, so the label grows as pages arrive; StringPostfixCase
            // picks one of the three resource word forms for the count.
            var count = CommentsItems.Count();
            
            CommentsCount = $"{count} {count.StringPostfixCase(GlobalResources.OneComment, GlobalResources.TwoComments, GlobalResources.FiveComments)}";
        }

        protected override Task ReloadContent() => LoadComments(true);
        /// <summary>
        /// Does not check or set LoadingNewMessages or Loading. A cancelled request reaches
        /// OnException, which returns silently for OperationCanceledException.
        /// </summary>
        protected override Task LoadMoreContent() => Task.Run(async () =>
         {
             if (CanLoadMore)
             {
                 try
                 {
                     if (_commentsCTS != null && !_commentsCTS.IsCancellationRequested)
                     {
                         _commentsCTS.Cancel();
                     }
                     _commentsCTS = new CancellationTokenSource();

                     var comments = await CommentsService.LoadComments(ContentId, VMType, CommentsItems.Last().Model.Id, _countPerRequest, _commentsCTS.Token);

                     if (!comments.IsNullOrEmpty())
                     {
                         CanLoadMore = comments.Count >= _countPerRequest;

                         InvokeOnMainThread(() =>
                         {
                             CommentsItems.AddRange(comments.Select(SetupCommentItem).ToList());

                             UpdateCountLabel();
                         });
                     }
                     else
                     {
                         CanLoadMore = false;
                     }
                 }
                 catch (ConnectionException error) { OnConnectionException(error); }
                 catch (Exception error) { OnException(error); }
             }
         });

        public override void Start()
        {
            base.Start();
            // Sets the label for the empty list before the first load.
            UpdateCountLabel();
            // The comments are loaded by the ContentId setter, once the id is known.
        }

        public override void Unbind()
        {
            // Cancels and disposes only a source not already cancelled; each request creates a new
            // one when this is null.
            if (_commentsCTS != null && !_commentsCTS.IsCancellationRequested)
            {
                _commentsCTS.Cancel();
                _commentsCTS.Dispose();
                _commentsCTS = null;
            }
            
            base.Unbind();
        }
    }
}
