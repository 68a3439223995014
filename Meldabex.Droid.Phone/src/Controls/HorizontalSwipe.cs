/*
 * Two horizontal swipe directions, Left and Right, with implicit values 0 and 1.
 */
namespace Meldabex.Droid.Phone.Controls {
    public enum HorizontalSwipe {
        Left,
        Right,
    }
}
