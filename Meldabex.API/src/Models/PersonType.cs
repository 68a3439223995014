namespace Meldabex.API.Models
{
    /// <summary>
    /// Player is 0 and the default. Reordering would change each member's integer.
    /// </summary>
    public enum PersonType
    {
        Player,
        Coach,
        Manager,

        // Club staff (managers) have no statistics tabs: the same value as Manager.
        Staff = Manager
    }
}
