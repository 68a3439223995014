/*
 * A message row for comments, built on the shared message holder. The answer, more and like
 * buttons each call ScrollToCenter(true) from the base holder. A nickname tapped in the text runs
 * the comment's profile command, and SetContentText passes the comment's text and nickname to the
 * base rendering.
 */
using Android.Runtime;
using Android.Text;
using Android.Views;
using Android.Widget;
using MvvmCross.Platforms.Android.Binding.BindingContext;
using Meldabex.Core;
using Meldabex.Core.ViewModels.Comment;
using Meldabex.Droid.Phone.Controls.MessageHolder;

namespace Meldabex.Droid.Phone.Views.Comments;

public class CommentsItemViewHolder : BaseMessageViewHolder
{
    public CommentsItemViewHolder(int screenWidth, View itemView, IMvxAndroidBindingContext bindingContext) : base(screenWidth, itemView, bindingContext)
    {
    }

    protected override void OnInit()
    {
        base.OnInit();
        // All three buttons make the same base call. Any button-specific action comes from
        // elsewhere.
        ItemView.FindViewById<ImageButton>(Resource.Id.AnswerButton).Click += (sender, e) =>
        {
            ScrollToCenter(true);
        };
        ItemView.FindViewById<ImageButton>(Resource.Id.MoreButton).Click += (sender, e) =>
        {
            ScrollToCenter(true);
        };
        ItemView.FindViewById<ImageButton>(Resource.Id.LikeButton).Click += (sender, e) =>
        {
            ScrollToCenter(true);
        };
    }

    protected override void OnNicknameInTextClick()
    {
        if (DataContext is BaseCommentsItemViewModel vm)
        {
            // The nickname is both checked and passed as the command parameter. A missing command
            // or a refused CanExecute does nothing.
            if (vm.TryShowProfileCommand?.CanExecute(vm.Nickname) ?? false)
            {
                vm.TryShowProfileCommand.Execute(vm.Nickname);
            }
        }
    }

    public void SetContentText()
    {
        // Returns early if the base holder has no content view or the row is not bound to a
        // comment view model.
        if (contentTextView == null)
        {
            return;
        }

        if (DataContext is not BaseCommentsItemViewModel vm)
        {
            return;
        }

        SetContentText(vm.Text, vm.Nickname);
    }
}
