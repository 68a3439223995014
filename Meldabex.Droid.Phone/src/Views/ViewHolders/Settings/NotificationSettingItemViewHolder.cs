using Android.Views;
using Android.Widget;
using AndroidX.AppCompat.Widget;
using MvvmCross.Platforms.Android.Binding.BindingContext;
using Meldabex.Core.ViewModels.Cabinet.Items;
using Meldabex.Droid.Phone.Adapters.ViewHolders;

namespace Meldabex.Droid.Phone.Views.ViewHolders.Settings
{
    /// <summary>
    /// One notification setting: its name and a switch that turns it on or off.
    /// </summary>
    public class NotificationSettingItemViewHolder : CardViewHolder<NotificationSettingItemVM>
    {
        private TextView titleTextView;
        private SwitchCompat notificationSwitch;

        public NotificationSettingItemViewHolder(View view, IMvxAndroidBindingContext context) : base(view, context)
        {
        }

        protected override void DoInit(View view)
        {
            base.DoInit(view);

            titleTextView = view.FindViewById<TextView>(Resource.Id.titleTextView);
            notificationSwitch = view.FindViewById<SwitchCompat>(Resource.Id.notificationSwitch);
            // The user's change goes to the item, which saves it; the binding below brings the
            // item's value back to the switch.
            notificationSwitch.CheckedChange += (sender, e) =>
            {
                if (ViewModel != null && ViewModel.Enabled != e.IsChecked)
                    ViewModel.Enabled = e.IsChecked;
            };
        }

        protected override void BindData()
        {
            using var set = CreateBindingSet();

            set.Bind(titleTextView).For(v => v.Text).To(vm => vm.Name);
            set.Bind(notificationSwitch).For(v => v.Checked).To(vm => vm.Enabled);
        }
    }
}
