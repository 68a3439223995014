/*
 * App lifecycle states and screen states reported to analytics. The lifecycle aliases share values
 * with Foreground, Background and Finished.
 */
namespace WellaNor.Base.Core.Models.Analytics
{
    public enum AppState
    {
        Unknown,
        Started,
        Foreground,
        Background,
        Finished,

        // The names the Android side uses for the same states.
        AppEnteredForeground = Foreground,
        AppEnteredBackground = Background,
        AppWillTerminate = Finished,
        /// <summary>
        /// Because aliases equal their targets, a switch can list only one name of each pair, and
        /// ToString may return either name.
        /// </summary>
        WillEnterForeground = Foreground,
        DidEnterBackground = Background,
        WillTerminate = Finished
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
