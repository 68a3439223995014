using MvvmCross.Platforms.Android.Views.Fragments;

namespace Meldabex.Droid.Phone.Views._base.IgnoreRestorationException
{
    /// <summary>
    /// Base of fragments that the system may recreate without their view model (pager pages,
    /// schedule and calendar tabs). Pager adapters hand these pages to their TuneFragment as
    /// ICustomMvxFragment.
    /// </summary>
    public partial class IgnoreMvxRestorationExceptionFragment : MvxFragment, ICustomMvxFragment
    {
    }
}
