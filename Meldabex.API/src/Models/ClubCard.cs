namespace Meldabex.API.Models
{
    /// <summary>
    /// Whether the club card entry is offered in the menu.
    /// </summary>
    public class ClubCard
    {
        public bool Available { get; set; }
    }
}
