using System;

namespace Meldabex.API.Models
{
    /// <summary>
    /// CurrentTime is the server's clock at the answer, so callers can work out how far the
    /// device's clock is off.
    /// </summary>
    public class MatchTime
    {
        public DateTimeOffset CurrentTime { get; set; }

        public DateTime Start { get; set; }

        public TimeType TimeType { get; set; }
    }
}
