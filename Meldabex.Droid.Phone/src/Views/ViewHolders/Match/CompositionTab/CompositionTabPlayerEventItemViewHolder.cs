/*
 * Renders a grouped player-event card made of a count label, a card icon that Glide loads from the
 * view model's IconBase64, and a bordered top view. DoInit finds the views and styles the top view
 * once. BindData binds the count to the label text and also to this holder's Count setter, which
 * switches the top view's visibility.
 */
using System;
using Android.Graphics;
using Android.Widget;
using MvvmCross.Platforms.Android.Binding.BindingContext;
using Meldabex.Core.ViewModels.Matches.Match.Items.Composition;
using Meldabex.Droid.Phone.Adapters.ViewHolders;
using Meldabex.Droid.Phone.Base.Controls.GlideLoader;
using Meldabex.Droid.Phone.Base.Extentions;
using Meldabex.Droid.Phone.Extensions;
using View = Android.Views.View;

namespace Meldabex.Droid.Phone.Views.ViewHolders.Match.CompositionTab
{
    public class CompositionTabPlayerEventItemViewHolder : CardViewHolder<TeamPlayerEventsGroupViewModel>
    {
        private TextView countTextView;

        private GlideImageView cardImageView;

        private View topView;

        public CompositionTabPlayerEventItemViewHolder(View view, IMvxAndroidBindingContext context) : base(view, context)
        {
        }

        /// <summary>
        /// This is a write-only binding target. topView's visibility follows the inverse of (value
        /// &lt; 2), so counts 0 and 1 fall on one side and counts of 2 or more fall on the other.
        /// </summary>
        public int Count
        {
            set
            {
                topView.Visibility = (value < 2).ToInvertedVisibility(false);
            }
        }

        protected override void DoInit(View view)
        {
            base.DoInit(view);

            topView = view.FindViewById<View>(Resource.Id.TopView);
            countTextView = view.FindViewById<TextView>(Resource.Id.CountTextView);
            cardImageView = view.FindViewById<GlideImageView>(Resource.Id.CardImageView);

            // The border is applied once here rather than on each bind because it does not depend
            // on the view model.
            topView.AddBorder(SystemExtentionMethods.DpToPx(8), SystemExtentionMethods.DpToPx(1), Color.White, Resource.Color.EventCardColor.ToColor());
        }

        protected override void BindData()
        {
            using var set = CreateBindingSet();

            set.Bind(countTextView).For(v => v.Text).To(vm => vm.Count);
            set.Bind(this).For(nameof(Count)).To(vm => vm.Count);
            set.Bind(cardImageView).For(v => v.ImageUrl).To(vm => vm.IconBase64);
        }
    }
}
