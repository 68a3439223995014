/*
 * Wraps one messenger message for display. The constructor copies the author, text, photo, match
 * flag and a formatted publication date into bindable properties, and takes an @-mention from the
 * text into Nickname. The reply and profile commands only forward the message or a user name to
 * callbacks the parent supplies, so a null callback makes them do nothing. Each command is created
 * on first access and reused after that.
 */
using MvvmCross.Commands;
using MvvmCross.ViewModels;
using Meldabex.API.Models;
using System;
using System.Linq;
using System.Text.RegularExpressions;

namespace Meldabex.Core.ViewModels.Matches.Match.Pages.Messenger
{
    public class MatchMessengerItemViewModel : MvxViewModel
    {
        Action<MessengerMessage> _onReply;
        Action<string> _onOpenProfile;

        private IMvxCommand _replyCommand;
        public IMvxCommand ReplyCommand => _replyCommand ?? (_replyCommand = new MvxCommand(OnReplyExecute));

        private IMvxCommand _tryShowProfileCommand;
        /// <summary>
        /// Opens whatever string the view passes as the command parameter, while ShowProfileCommand
        /// always opens the author of this message.
        /// </summary>
        public IMvxCommand TryShowProfileCommand => _tryShowProfileCommand ?? (_tryShowProfileCommand = new MvxCommand<string>((obj) => _onOpenProfile?.Invoke(obj)));

        private IMvxCommand _showProfileCommand;
        public IMvxCommand ShowProfileCommand => _showProfileCommand ?? (_showProfileCommand = new MvxCommand(() => _onOpenProfile?.Invoke(Model.Username)));

        public MessengerMessage Model { get; private set; }

        private string _userName;
        public string UserName
        {
            get => _userName;
            set => SetProperty(ref _userName, value);
        }

        private string _photoUrl;
        public string PhotoUrl
        {
            get => _photoUrl;
            set => SetProperty(ref _photoUrl, value);
        }

        private string _text;
        public string Text
        {
            get => _text;
            set => SetProperty(ref _text, value);
        }

        private string _date;
        public string Date
        {
            get => _date;
            set => SetProperty(ref _date, value);
        }

        private bool _onMatch;
        public bool OnMatch
        {
            get => _onMatch;
            set => SetProperty(ref _onMatch, value);
        }

        private string _nickname;
        public string Nickname
        {
            get => _nickname;
            set => SetProperty(ref _nickname, value);
        }

        public MatchMessengerItemViewModel(MessengerMessage model, Action<MessengerMessage> onReply, Action<string> openProfile)
        {
            Model = model;
            
            UserName = model.Username;
            Text = model.Text;
            Date = model.PublicationDate.ToPrettyDateAndTimeString();
            PhotoUrl = model.PhotoUrl;
            OnMatch = model.UserOnMatch;
            _onReply = onReply;
            _onOpenProfile = openProfile;

            // This is worked out from the raw model text. It is null when the text is empty or has
            // no '@'.
            Nickname = FindNickname(model.Text);
        }

        private void OnReplyExecute()
        {
            _onReply?.Invoke(Model);
        }

        /// <summary>
        /// Returns the mention that starts at the first '@'. The mention runs up to the first comma
        /// after it or, if there is no comma, up to the first space after it.
        /// </summary>
        private string FindNickname(string text)
        {
            if (string.IsNullOrEmpty(text)) return null;

            // maybe we've got a simple name
            var index = text.IndexOf('@');

            if (index >= 0)
            {
                var end = text.IndexOf(',', index);
                if (end < 0)
                    end = text.IndexOf(' ', index);

                // In these cases the whole text comes back instead: there is no terminator, the
                // terminator sits right after '@' (as in "@ x"), or fewer than two characters
                // follow it. Example: "@max, hi" gives index 0 and end 4, so "@max" is returned.
                // "@max" on its own comes back unchanged.
                if (end < 0 || (end - index < 2) || (text.Length - end < 2))
                    return text;

                // Only trailing spaces can occur here, and only when a comma is the terminator.
                var bufStr = text.Substring(index, end - index).Trim(' ');

                // If the slice splits into more than three words, only the first is kept. For
                // example, "@a b c d, hi" gives "@a", while a slice of two or three words is kept
                // whole.
                var words = bufStr.Split(' ');
                if (words?.Count() > 3) bufStr = words[0];

                return bufStr;
            }

            return null;
        }
    }
}
