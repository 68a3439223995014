/*
 * Describes one cabinet page: a display name, the view model shown for it, its page kind and a
 * started flag. Every instance gets a fresh GUID string as its Id, and ToString returns the name.
 */
using System;
using MvvmCross.ViewModels;

namespace Meldabex.Core.ViewModels.Cabinet
{
    public class CabinetPage
    {
        public string Id { get; private set; }
        public string Name { get; set; }
        public IMvxViewModel ViewModel { get; set; }
        public CabinetPageType PageType { get; set; }
        public bool Started { get; set; }

        public CabinetPage()
        {
            Id = Guid.NewGuid().ToString();
        }
        public CabinetPage(string name, IMvxViewModel vm, CabinetPageType type) : this()
        {
            Name = name;
            ViewModel = vm;
            PageType = type;
        }

        public override string ToString()
        {
            return Name;
        }

        public enum CabinetPageType
        {
            Cabinet = 0,
            Profile,
            Tickets,
            Orders,
            Activity,
            Settings,
            Discount,
            Logout,
            /// <summary>
            /// These names are aliases that share values with the entries above, so Details equals
            /// Cabinet (0) and TicketsOrders equals Tickets (2).
            /// </summary>
            Details = Cabinet, TicketsOrders = Tickets, ShopOrders = Orders, Activities = Activity
        }
    }
}
