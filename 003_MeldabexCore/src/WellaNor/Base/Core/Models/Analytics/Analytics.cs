namespace WellaNor.Base.Core.Models.Analytics
{
    /// <summary>
    /// App lifecycle states passed to IAnalyticsNotifyingService.NotifyApp.
    /// </summary>
    public enum AppState
    {
        Unknown,
        Started,
        Foreground,
        Background,
        Finished
    }

    public enum ScreenState
    {
        Unknown,
        Opened,
        Appeared,
        Disappeared,
        Closed
    }
}
