// Stand-in for MvvmCross's Android platform (the fragment binding-context helper as reached through MvvmCross.Platforms.Android.Binding.BindingContext; not served here): written from this app's callers.
using Android.Views;
using MvvmCross.Platforms.Android.Views;
using MvvmCross.Platforms.Android.Views.Fragments;

namespace MvvmCross.Platforms.Android.Binding.BindingContext
{
    public static partial class MvxFragmentBindingContextExtensions
    {
        /// <summary>Gives the fragment a binding context over its view model, inflating through inflater, when it has none.</summary>
        public static void EnsureBindingContextIsSet(this MvxFragment fragment, LayoutInflater inflater)
            => MvxFragmentExtensions.EnsureBindingContextIsSet(fragment, inflater);
    }
}
