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
        InsideScreen
    }
}
