/*
 * Holds one contacts menu entry: the title to display and the ContactType that selection handling
 * switches on.
 */
using System;
using Meldabex.Core.ViewModels.Contacts.Models;

namespace Meldabex.Core.ViewModels.Contacts.Items
{
    public class ContactsItemVm
    {
        internal ContactType Type { get; }

        public string Title { get; }
        public ContactsItemVm(string title, ContactType type)
        {
            Type = type;
            Title = title;
        }
    }
}
