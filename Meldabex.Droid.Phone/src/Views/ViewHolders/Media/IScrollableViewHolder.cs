/*
 * Internal contract whose only member, ScrollToUp, takes no arguments and returns nothing.
 */
namespace Meldabex.Droid.Phone.Views.ViewHolders.Media;

internal interface IScrollableViewHolder
{
    void ScrollToUp();
}
