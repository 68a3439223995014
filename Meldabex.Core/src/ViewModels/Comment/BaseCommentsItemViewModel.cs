/*
 * View model for one comment row. It copies a CommentModel's author, text, formatted date, avatar
 * and rating into bindable properties, and it pulls an "@nickname" out of the comment text. Each
 * command is created on first access and cached. Each command forwards to a callback that the
 * owning list passed to the constructor, so the item sends no requests of its own. Reply and the
 * two vote commands first check ISessionService.Alive, and when there is no live session they show
 * the NeedAuth alert instead. SetData can run again after construction to refresh every field, as
 * the owner does after a vote.
 */
using System;
using System.Linq;
using Acr.UserDialogs;
using MvvmCross;
using MvvmCross.Commands;
using Meldabex.API.Models;
using Meldabex.Core.Resources.Global;
using Meldabex.Core.Services;
using ViewModel = MvvmCross.ViewModels.MvxViewModel;

namespace Meldabex.Core.ViewModels.Comment
{
	public class BaseCommentsItemViewModel : ViewModel
	{
		/// <summary>
		/// These callbacks are optional: every call goes through ?.Invoke, so a null callback makes
		/// its command do nothing.
		/// </summary>
		private Action<CommentModel> _onReply;
		private Action<string> _onOpenProfile;
		private Action<BaseCommentsItemViewModel, CommentVoteType> _onVote;

		private IMvxCommand _replyCommand;
		private IMvxCommand _tryShowProfileCommand;
		private IMvxCommand _showProfileCommand;
		private IMvxCommand _upVoteCommand;
		private IMvxCommand _downVoteCommand;

		private string _userName;
		private string _photoUrl;
		private string _text;
		private string _date;
		private bool _onMatch;
		private string _nickname;
		private double _rating;
        private bool _positive;

		public IMvxCommand ReplyCommand => _replyCommand ?? (_replyCommand = new MvxCommand(OnReplyExecute));
		/// <summary>
		/// Takes the profile key from the command parameter, such as a Nickname found in the text,
		/// while ShowProfileCommand below uses the author's Username.
		/// </summary>
		public IMvxCommand TryShowProfileCommand => _tryShowProfileCommand ?? (_tryShowProfileCommand = new MvxCommand<string>((obj) => _onOpenProfile?.Invoke(obj)));
		public IMvxCommand ShowProfileCommand => _showProfileCommand ?? (_showProfileCommand = new MvxCommand(() => _onOpenProfile?.Invoke(Model.Username)));
		public IMvxCommand UpVoteCommand => _upVoteCommand ?? (_upVoteCommand = new MvxCommand(OnVoteUpExecute));
		public IMvxCommand DownVoteCommand => _downVoteCommand ?? (_downVoteCommand = new MvxCommand(OnVoteDownExecute));

		public CommentModel Model { get; private set; }
		/// <summary>
		/// Set once from the model in the constructor; SetData does not change it.
		/// </summary>
		public string UserId { get; }
		public string UserName { get => _userName; set => SetProperty(ref _userName, value); }
		public string PhotoUrl { get => _photoUrl; set => SetProperty(ref _photoUrl, value); }
		public string Text { get => _text; set => SetProperty(ref _text, value); }
		public string Date { get => _date; set => SetProperty(ref _date, value); }
		public bool OnMatch { get => _onMatch; set => SetProperty(ref _onMatch, value); }
		public string Nickname { get => _nickname; set => SetProperty(ref _nickname, value); }
		public double Rating { get => _rating; set => SetProperty(ref _rating, value); }
        public bool Positive { get => _positive; set => SetProperty(ref _positive, value); }

		public BaseCommentsItemViewModel(CommentModel model,
			Action<CommentModel> onReply,
			Action<BaseCommentsItemViewModel, CommentVoteType> onVote,
			Action<string> openProfile)
		{
			UserId = model.UserId;
			_onReply = onReply;
			_onOpenProfile = openProfile;
			_onVote = onVote;

			SetData(model);
		}

		private void OnReplyExecute()
		{
		    // Without a live session the callback is never reached, and an exception thrown while
		    // showing the alert is swallowed before returning.
		    if (!Mvx.Resolve<ISessionService>().Alive)
		    {
		        try
		        {
					Mvx.Resolve<IUserDialogs>().Alert(GlobalResources.NeedAuth);
				}
                catch
                {
                    return;
                }
                return;
		    }
			_onReply?.Invoke(Model);
		}

		private void OnVoteUpExecute()
		{
		    if (!Mvx.Resolve<ISessionService>().Alive)
		    {
		        try
		        {
					Mvx.Resolve<IUserDialogs>().Alert(GlobalResources.NeedAuth);
				}
                catch
                {
                    return;
                }
                return;
		    }
			_onVote?.Invoke(this, CommentVoteType.Up);
		}

		private void OnVoteDownExecute()
		{
            if (!Mvx.Resolve<ISessionService>().Alive)
            {
                try
                {
					Mvx.Resolve<IUserDialogs>().Alert(GlobalResources.NeedAuth);
				}
                catch
                {
                    return;
                }
                return;
            }
            _onVote?.Invoke(this, CommentVoteType.Down);
		}

		string FindNickname(string text)
		{
			if(text.IsNullOrEmpty())
				return null;
			
			var ind = text.IndexOf('@');

			if (ind >= 0)
			{
                var lastInd = text.IndexOf(',', ind);

                if (lastInd < 0)
                    lastInd = text.IndexOf(' ', ind);

                if (lastInd < 0 || lastInd - ind < 2 || text.Length - lastInd < 2)
                    return text;

                var nickname = text.Substring(ind, lastInd - ind).Trim(' ');

                var split = nickname.Split(' ');

                // This can only happen in the comma case, because a span ending at a space holds
                // no space: "@a b c d, x" gives "@a".
                if (split?.Count() > 3)
                    nickname = split[0];

				return nickname;
			}
		    return null;
		}
        
		public void SetData(CommentModel model)
		{
			Model = model;
			UserName = model.Username;
			Text = model.Text;
			Date = model.PublicationDate.ToPrettyDateAndTimeString();
			PhotoUrl = model.UserAvatar;
			Nickname = FindNickname(model.Text);
			Rating = model.Rating;
            // Zero counts as positive: a rating of 0 gives true and a rating of -1 gives false.
            Positive = model.Rating >= 0;
		}
	}
}
