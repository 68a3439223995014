/*
 * Routes a menu item's action-view expand and collapse events to two optional functions, each
 * returning whether the change may proceed.
 */
using AndroidX.Core.View;
using Android.Views;
using Java.Lang;

namespace Meldabex.Droid.Phone.Base.Listeners;

public class OnActionExpandListener : Java.Lang.Object, MenuItemCompat.IOnActionExpandListener
{
    private Func<IMenuItem, bool> onItemActionCollapse;
    private Func<IMenuItem, bool> onMenuItemActionExpand;

    /// <summary>
    /// Expand comes first in the parameter order. A function left null makes its event return true,
    /// letting the expand or collapse happen.
    /// </summary>
    public OnActionExpandListener(Func<IMenuItem, bool> onMenuItemActionExpand = null, Func<IMenuItem, bool> onItemActionCollapse = null)
    {
        this.onItemActionCollapse = onItemActionCollapse;
        this.onMenuItemActionExpand = onMenuItemActionExpand;
    }

    public bool OnMenuItemActionCollapse(IMenuItem item)
    {
        return onItemActionCollapse?.Invoke(item) ?? true;
    }

    public bool OnMenuItemActionExpand(IMenuItem item)
    {
        return onMenuItemActionExpand?.Invoke(item) ?? true;
    }
}
