namespace Meldabex.Core.Models
{
    /// <summary>
    /// None is 0, so an unset VmNavigationType reads as None.
    /// </summary>
    public enum NavigationType
    {
        None,
        Push,
        DoublePush,
        ClearAndPush,
        DoubleClearAndPush,
        PresentModal,
        InsideScreen,

        // Other names the view models use for "no navigation type given": all equal None.
        NotSet = None,
        Unknown = None,
        Default = None,
        Undefine = None,
        Undefined = None,

        // The names the Android presenter uses for the same kinds of navigation.
        Forward = Push,
        Replace = DoublePush,
        Clean = ClearAndPush,
        CleanAndReplace = DoubleClearAndPush,
        Modal = PresentModal
    }
}
