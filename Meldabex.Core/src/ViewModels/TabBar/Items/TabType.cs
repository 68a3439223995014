/*
 * Tab bar tabs; More aliases Menu, and Calendar aliases Matches.
 */
namespace Meldabex.Core.ViewModels.TabBar.Items
{
    public enum TabType
    {
        None,
        Main,
        Matches,
        News,
        Tables,
        Menu,
        Media,
        Buy,
        Cabinet,
        More = Menu,
        Calendar = Matches
    }
}
