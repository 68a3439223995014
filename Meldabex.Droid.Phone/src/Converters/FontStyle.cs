/*
 * Font style choices Normal, Bold and Italic, valued 0 to 2.
 */
namespace Meldabex.Droid.Phone.Converters {
    public enum FontStyle {
        Normal = 0,
        Bold = 1,
        Italic = 2,
    }
}
