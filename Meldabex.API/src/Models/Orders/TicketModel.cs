/*
 * Represents one ticket or season-pass entry, read from JSON with upper-case keys. It can also be
 * built from a UserCardAbonModel, which gives season passes the same shape as bought tickets. The
 * parameterless constructor makes tickets active unless the payload says otherwise.
 * GetMatchDateTime turns the text date into a DateTime. TicketsOrdersModel uses that date together
 * with Type, EventType, Class and Active to find upcoming matches.
 */
using Newtonsoft.Json;
using System;
using System.Globalization;
using Meldabex.API.Models.UserModels;
using Meldabex.API.Utils;

namespace Meldabex.API.Models.Orders
{
    public sealed class TicketModel
    {
        [JsonProperty("MATCH")]
        public string Match { get; set; }

        [JsonProperty("NAME")]
        public string Name { get; set; }

        [JsonProperty("PRICE")]
        public string Price { get; set; }

        [JsonProperty("SECTOR")]
        public string Sector { get; set; }

        [JsonProperty("ROW")]
        public string Row { get; set; }

        [JsonProperty("SEAT")]
        public string Seat { get; set; }

        [JsonProperty("BLOCK")]
        public string Block { get; set; }

        [JsonProperty("COST")]
        public string Cost { get; set; }

        [JsonProperty("TICKET_NUM")]
        public string TicketNum { get; set; }

        [JsonProperty("BARCODE")]
        public string Barcode { get; set; }

        [JsonProperty("TYPE")]
        public TicketType Type { get; set; }

        [JsonProperty("QRCODE")]
        public string QRCode { get; set; }

        [JsonProperty("EVENT_TYPE")]
        public TicketEventType EventType  { get; set; }

        [JsonProperty("RESERVED")]
        public string Reserved  { get; set; }

        [JsonProperty("KIND")]
        public string Kind  { get; set; }

        [JsonProperty("CLASS")]
        public TicketClassType Class { get; set; }

        [JsonProperty("VARIETY")]
        public string Variety  { get; set; }

        [JsonProperty("CHAMP")]
        public string? Champ  { get; set; }

        [JsonProperty("MATCH_DATE")]
        public string? MatchDate  { get; set; }

        [JsonProperty("MATCH_COMPETITORS")]
        public string? MatchCompetitors  { get; set; }

        /// <summary>
        /// There is no JsonProperty here, so the key is the property name "Active". Its raw value
        /// is read through BoolConverter.
        /// </summary>
        [JsonConverter(typeof(BoolConverter))]
        public bool Active  { get; set; }

        [JsonProperty("LIMITED_VIEW")]
        public bool LimitedView  { get; set; }

        /// <summary>
        /// Newtonsoft calls this parameterless constructor before it fills properties, so a payload
        /// without an Active key yields an active ticket.
        /// </summary>
        public TicketModel() : base()
        {
            Active = true;
        }

        /// <summary>
        /// Chains to this() first and then copies the pass fields. Price, Cost, TicketNum, QRCode
        /// and MatchDate stay null, so GetMatchDateTime returns DateTime.MinValue for these
        /// tickets.
        /// </summary>
        public TicketModel(UserCardAbonModel userCardAbonModel) : this()
        {
            Row = userCardAbonModel.Row;
            Seat = userCardAbonModel.Seat;
            Sector = userCardAbonModel.Sector;
            Block = userCardAbonModel.Block;
            Barcode = userCardAbonModel.Barcode;
            // Parking passes become inactive, so ExistAbonComingMatches does not count them.
            Active = userCardAbonModel.AbonKind != AbonKind.Parking;
            Class = TicketClassType.Std;
            EventType = TicketEventType.Football;
            // The pass name fills both Match and MatchCompetitors.
            Match = userCardAbonModel.AbonName;
            Type = TicketType.Abon;
            MatchCompetitors = userCardAbonModel.AbonName;
        }

        public DateTime GetMatchDateTime()
        {
            // The boolean result is ignored. A null, empty or differently formatted string leaves
            // matchDate at default(DateTime), which is DateTime.MinValue. A single-digit day
            // without a leading zero fails the exact "dd.MM.yyyy" pattern. A successful parse
            // gives midnight of that day with an unspecified Kind.
            DateTime.TryParseExact(
                MatchDate,
                "dd.MM.yyyy",
                CultureInfo.InvariantCulture,
                DateTimeStyles.None,
                out DateTime matchDate);

            return matchDate;
        }
    }
}
