// Stand-in for MvvmCross (not served here): written from this app's callers.
// The app imports these namespaces without using a type from them (003 AuthViewModel:
// Localization; 004 CustomAndroidFragmentPresenter and CustomPresenter: Views,
// Presenters.Hints, Presenters.Attributes). A using directive needs the namespace to exist,
// and a namespace exists only through a type, hence one internal marker in each.
namespace MvvmCross.Localization
{
    internal static class NamespaceMarker
    {
    }
}

namespace MvvmCross.Views
{
    internal static class NamespaceMarker
    {
    }
}

namespace MvvmCross.Presenters.Hints
{
    internal static class NamespaceMarker
    {
    }
}

namespace MvvmCross.Presenters.Attributes
{
    internal static class NamespaceMarker
    {
    }
}
