/*
 * Row holder for match chat messages that adds a reply button, a bottom divider and a nickname tap
 * on top of the shared message holder. The adapter calls SetBottomDeviderVisibility and
 * SetContentText after each bind. The nickname tap opens the author's profile through the bound
 * item's command.
 */
using Android.Views;
using Android.Widget;
using MvvmCross;
using MvvmCross.Binding.Extensions;
using MvvmCross.Commands;
using MvvmCross.Platforms.Android.Binding.BindingContext;
using MvvmCross.Plugin.Visibility;
using Meldabex.Core.ViewModels.Matches.Match.Pages.Messenger;
using Meldabex.Droid.Phone.Adapters;
using Meldabex.Droid.Phone.Base.Controls;
using Meldabex.Droid.Phone.Base.Extentions;
using Meldabex.Droid.Phone.Controls.MessageHolder;

namespace Meldabex.Droid.Phone.Views.Matches.Match.Messenger
{
    public class MessengerItemViewHolder : BaseMessageViewHolder
    {
        private FrameLayout bottomDevider;

        public MessengerItemViewHolder(int screenWidth, View itemView, IMvxAndroidBindingContext bindingContext)
          : base(screenWidth, itemView, bindingContext)
        {

        }

        protected override void OnInit()
        {
            base.OnInit();

            // Tapping the reply button calls ScrollToCenter(true).
            var backView = ItemView.FindViewById<ImageButton>(Resource.Id.btnReply);
            backView.Click += (sender, e) => ScrollToCenter(true);

            bottomDevider = ItemView.FindViewById<FrameLayout>(Resource.Id.viewBottomDeviderLine);
        }

        public void SetContentText()
        {
            // Does nothing when the layout lacks the text view or the bound data is not a
            // messenger item, so other row types can reuse this holder.
            if (contentTextView == null) return;
            if (!(DataContext is MatchMessengerItemViewModel item)) return;

            SetContentText(item.Text, item.Nickname);
        }

        public void SetBottomDeviderVisibility(bool visible)
        {
            // Layouts without the divider line are skipped.
            if (bottomDevider != null)
                bottomDevider.Visibility = visible.ToVisibility();
        }

        protected override void OnNicknameInTextClick()
        {
            var item = DataContext as MatchMessengerItemViewModel;
            // The profile command runs only when it exists and accepts the nickname; a null or
            // other-typed data context does nothing.
            if (item?.TryShowProfileCommand?.CanExecute(item.Nickname) == true)
                item.TryShowProfileCommand.Execute(item.Nickname);
        }
    }
    
}
