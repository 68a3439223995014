/*
 * Match list items expose a date, an id and an active flag, on top of their content-or-ad type.
 */
using System;
using MvvmCross.ViewModels;

namespace Meldabex.Core.ViewModels.Matches.Items
{
    public interface IMatchItemVM : IAdFoxViewModel
    {
        DateTimeOffset Date { get; }
        string Id { get; }
        bool Active { get; }
    }
}
