namespace Meldabex.Droid.Phone.Base.Enums {
    /// <summary>
    /// Values are explicit and start at zero, so default(LockMode) is Unlocked.
    /// </summary>
    public enum LockMode {
        Unlocked = 0, //Drawer can be opened and closed freely
        LockedClosed = 1, //Drawer is locked closed
        LockedOpen = 2 // Drawer is locked open
    }
}
