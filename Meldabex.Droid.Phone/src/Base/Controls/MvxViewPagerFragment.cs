/*
 * Shows a data-bound layout as a fragment, with the layout resource id given to the constructor.
 * The id survives recreation: it is written into the saved-state bundle and read back in both
 * OnCreate and OnCreateView. A fragment made with the parameterless constructor keeps -1 until a
 * saved id is read. If inflation throws, the error is sent to App Center Crashes and an empty View
 * is returned instead.
 */
using System;
using Android.OS;
using Android.Views;
using AndroidX.Fragment.App;
using MvvmCross.Binding.BindingContext;
using MvvmCross.Platforms.Android.Binding.BindingContext;
using MvvmCross.Platforms.Android.Views.Fragments;
using Microsoft.AppCenter.Crashes;

namespace Meldabex.Droid.Phone.Base.Controls
{
    /// <summary>
    /// Фрагмент с источником данных в качестве ViewPager
    /// </summary>
    public class MvxViewPagerFragment : Meldabex.Droid.Phone.Views._base.IgnoreRestorationException.IgnoreMvxRestorationExceptionFragment
    {
        /// <summary>
        /// -1 means no id has been given yet. It stays -1 on the parameterless path until
        /// GetLayoutId finds the saved key.
        /// </summary>
        public int LayoutId { get; private set; } = -1;

        public MvxViewPagerFragment()
        {

        }

        public MvxViewPagerFragment(int layoutId)
        {
            LayoutId = layoutId;
        }

        public override View OnCreateView(LayoutInflater inflater, ViewGroup container, Bundle savedInstanceState)
        {
            // The saved id is read again just before inflating, so the layout used matches the one
            // that was saved.
            GetLayoutId(savedInstanceState);
            // The binding context must exist before BindingInflate can create bindings.
            this.EnsureBindingContextIsSet(inflater);
            // This placeholder is returned when inflation throws, so the caller still receives a
            // non-null view.
            View view = new View(this.Context);
            try
            {
                view = this.BindingInflate(LayoutId, null);
            }
            catch (Exception ex)
            {
                ex.BuildAllMessagesAndStackTrace();
                Crashes.TrackError(ex);
            }

            return view;
        }

        /// <summary>
        /// Bundle key under which the layout id is saved and restored.
        /// </summary>
        private static string SAVE_STATE_LAYOUT_ID = "MvxPagerSaveStateLayoutID";

        public override void OnSaveInstanceState(Bundle outState)
        {
            outState.PutInt(SAVE_STATE_LAYOUT_ID, LayoutId);
            base.OnSaveInstanceState(outState);
        }

        public override void OnCreate(Bundle savedInstanceState)
        {
            try
            {
                GetLayoutId(savedInstanceState);
                base.OnCreate(savedInstanceState);
            }
            catch (Exception)
            {
                // If restoring from the bundle throws, creation is repeated with no saved state so
                // the fragment still starts. Any id already read from the bundle is kept.
                base.OnCreate(null);
            }
        }

        private void GetLayoutId(Bundle savedInstanceState)
        {
            if (savedInstanceState != null && savedInstanceState.ContainsKey(SAVE_STATE_LAYOUT_ID))
            {
                LayoutId = savedInstanceState.GetInt(SAVE_STATE_LAYOUT_ID);
            }
        }
    }
}
