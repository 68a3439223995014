/*
 * Swipe directions; Both equals 3, the bitwise OR of Left and Right.
 */
namespace Meldabex.Droid.Phone.Controls.RecyclerViewHolders
{
    public enum SwypeDirection {
        None = 0,
        Left = 1,
        Right = 2,
        Both = 3
    }
}
