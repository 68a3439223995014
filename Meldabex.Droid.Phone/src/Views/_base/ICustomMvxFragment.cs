/*
 * Extends the MvvmCross IMvxFragmentView contract with read-only Android Context and View
 * properties.
 */
using Android.Content;
using Android.Views;
using MvvmCross.Platforms.Android.Views;

namespace Meldabex.Droid.Phone.Views._base;

public interface ICustomMvxFragment : IMvxFragmentView
{
    Context Context { get; }
    View View { get; }
}
