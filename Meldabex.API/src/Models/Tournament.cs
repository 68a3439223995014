namespace Meldabex.API.Services.Implementation
{
    /// <summary>
    /// A tournament of a team's season. Callers name it in this namespace, beside the services.
    /// </summary>
    public class Tournament
    {
        public string Id { get; set; }

        public string Name { get; set; }

        public Meldabex.API.Models.TourStyle TourStyle { get; set; }
    }
}
