/*
 * Status bar appearance options; NotSet, valued 0, is the enum default.
 */
namespace Meldabex.Droid.Phone.Enums {
    public enum StatusBarType {
        NotSet = 0,
        Hidden = 1,
        Transparent = 2,
        White = 3,
        Cyan = 4
    }
}
