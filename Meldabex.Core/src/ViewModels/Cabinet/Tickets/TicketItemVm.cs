/*
 * Builds the display item for one seated ticket. It adds seat location, championship and match
 * fields from a TicketModel to the fields the base item already copies. Competitor text falls back
 * to the match title when it is empty.
 */
using System;
using Meldabex.API.Models.Orders;

namespace Meldabex.Core.ViewModels.Cabinet.Tickets
{
	public sealed class TicketItemVm : TicketBaseItemVm
	{
		public string Sector { get; set; }

		public string Row { get; set; }

		public string Seat { get; set; }

		public string Block { get; set; }

		public string Champ { get; set; }

		public string MatchDate { get; set; }

		public DateTime MatchDateTime { get; set; }

		public string MatchCompetitors { get; set; }

		public string OrderNum { get; set; }

		private bool _showBarcode;

		/// <summary>
		/// Hides the base's computed ShowBarcode with a stored flag that raises change notification
		/// through SetProperty. Through a base-typed reference, the computed rule still applies.
		/// </summary>
		public new bool ShowBarcode
		{
			get
			{
				return _showBarcode;
			}
			set
			{
				SetProperty( ref _showBarcode, value );
			}
		}

		public TicketItemVm( TicketModel ticket ) : base( ticket )
		{
			Sector = ticket.Sector;
			Row = ticket.Row;
			Seat = ticket.Seat;
			Block = ticket.Block;
			Barcode = ticket.Barcode;
			Champ = ticket.Champ;
			MatchDate = ticket.MatchDate;
			MatchCompetitors = string.IsNullOrEmpty( ticket.MatchCompetitors ) ? ticket.Match : ticket.MatchCompetitors;
			ShowBarcode = false;
			MatchDateTime = ticket.GetMatchDateTime();
		}
	}
}
