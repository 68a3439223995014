/*
 * Shows one goal row of a match. The minute and the player name are bound as text. A home/away
 * flag, bound through the write-only IsHomeTeam property, moves the time view's parent container
 * to the left or right edge of its ConstraintLayout. DoInit has to run before any IsHomeTeam value
 * arrives, because SetBias reads the parent of timeTextView.
 */
using Android.Views;
using Android.Widget;
using AndroidX.ConstraintLayout.Widget;
using MvvmCross.Platforms.Android.Binding.BindingContext;
using Meldabex.Core.ViewModels.Matches.Match.Items;
using Meldabex.Droid.Phone.Adapters.ViewHolders;

namespace Meldabex.Droid.Phone.Views.ViewHolders.Match;

public class GoalItemViewHolder : CardViewHolder<MatchGoalItemViewModel>
{
    private TextView timeTextView;
    private TextView titleTextView;

    public GoalItemViewHolder(View view, IMvxAndroidBindingContext context) : base(view, context)
    {
    }

    /// <summary>
    /// The property is write-only so the binding set can target it by name, and each value the
    /// binding pushes moves the row again.
    /// </summary>
    public bool IsHomeTeam
    {
        set => SetBias(value);
    }

    protected override void DoInit(View view)
    {
        base.DoInit(view);

        timeTextView = view.FindViewById<TextView>(Resource.Id.timeTextView);
        titleTextView = view.FindViewById<TextView>(Resource.Id.titleTextView);
    }

    protected override void BindData()
    {
        base.BindData();

        using var bindingSet = CreateBindingSet();
        bindingSet.Bind(timeTextView).For(v => v.Text).To(vm => vm.Minute);
        bindingSet.Bind(titleTextView).For(v => v.Text).To(vm => vm.PlayerName);
        bindingSet.Bind(this).For(nameof(IsHomeTeam)).To(vm => vm.IsHomeTeam);
    }

    private void SetBias(bool value)
    {
        View frameLayout = (View)timeTextView.Parent as LinearLayout;
        // For example, true gives 0 and pins the container to the start side, while false gives 1
        // and pins it to the end side.
        float bias = value ? 0f : 1f;
        ConstraintLayout.LayoutParams layoutParams = (ConstraintLayout.LayoutParams)frameLayout.LayoutParameters;

        layoutParams.HorizontalBias = bias;
        // Assigning the layout params back makes the view apply the changed bias.
        frameLayout.LayoutParameters = layoutParams;
    }
}
