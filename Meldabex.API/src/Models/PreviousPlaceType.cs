namespace Meldabex.API.Models
{
    /// <summary>
    /// Values start at 1, so the default zero is not Same, Down or Up.
    /// </summary>
    public enum PreviousPlaceType
    {
        Same = 1,
        Down = 2,
        Up = 3,

        // Another name of Same: the same value.
        NoChanges = Same
    }
}
