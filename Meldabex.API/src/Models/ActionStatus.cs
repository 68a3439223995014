namespace Meldabex.API.Models
{
    /// <summary>
    /// Values are implicit, 0 to 2, so reordering members changes the integers they map to.
    /// </summary>
    public enum ActionStatus
    {
        Before,
        After,
        In,

        // Longer names of the three statuses: one value each.
        BeforeGame = Before,
        AfterGame = After,
        InGame = In
    }
}
