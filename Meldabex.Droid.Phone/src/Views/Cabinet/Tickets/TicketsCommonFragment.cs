/*
 * Base for ticket pages that snap items into place in a RecyclerView. Whichever item the snap
 * helper reports gets its barcode shown, and every other item gets its barcode hidden. Subclasses
 * supply the item collection. An optional position is scrolled to on the first resume after the
 * view exists.
 */
using Android.Graphics;
using Android.OS;
using Android.Views;
using AndroidX.RecyclerView.Widget;
using MvvmCross.DroidX.RecyclerView;
using MvvmCross.Platforms.Android.Views;
using MvvmCross.Platforms.Android.Views.Fragments;
using MvvmCross.ViewModels;
using Meldabex.Core.ViewModels.Cabinet.Tickets;
using Meldabex.Droid.Phone.Base;

namespace Meldabex.Droid.Phone.Views.Cabinet.Tickets
{
    public class TicketsCommonFragment : MvxFragment
    {
        /// <summary>
        /// Each subclass overrides this to return its own collection. The base getter has no
        /// backing value and returns null.
        /// </summary>
        protected virtual MvxObservableCollection<TicketItemVm> Items { get; }

        private MvxRecyclerView recyclerView;

        /// <summary>
        /// A value of -1 means there is nothing to scroll to.
        /// </summary>
        private int scrollTo = -1;

        /// <summary>
        /// A fragment recreated by Android goes through this constructor, so it starts with
        /// scrollTo at -1.
        /// </summary>
        public TicketsCommonFragment() { }

        public TicketsCommonFragment(int scrollTo = -1)
        {
            this.scrollTo = scrollTo;
        }

        public override void OnViewCreated(View view, Bundle savedInstanceState)
        {
            base.OnViewCreated(view, savedInstanceState);

            recyclerView = view.FindViewById<MvxRecyclerView>(Resource.Id.recyclerView);

            var snapHepler = new StartSnapHelper(recyclerView.Context, (int pos, View v) =>
            {
                // A position at or past the end of the list changes nothing.
                if (!Items.IsNullOrEmpty() && Items.Count > pos)
                {
                    // Exactly one item shows a barcode. With 3 items and pos 1, the flags become
                    // false, true, false.
                    for (int i = 0; i < Items.Count; i++)
                    {
                        Items[i].ShowBarcode = i == pos;
                    }
                }

            });

            snapHepler.AttachToRecyclerView(recyclerView);
        }

        public override void OnResume()
        {
            base.OnResume();

            // The scroll needs the view from OnViewCreated, so it waits until resume.
            if (scrollTo >= 0 && recyclerView != null)
            {
                recyclerView.ScrollToPosition(scrollTo);
                // Resetting to -1 makes the jump happen once, so later resumes keep the user's own
                // scroll position.
                scrollTo = -1;
            }
        }
    }
}
