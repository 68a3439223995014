/*
 * Builds a group of scheduled matches from one MatchInfo, labelled with the tour name, and wraps
 * each match as a MatchItemVM with its buttons hidden.
 */
using System.Collections.Generic;
using System.Linq;
using MvvmCross.ViewModels;
using Meldabex.API.Models;
using Meldabex.Core.ViewModels.Matches.Items;

namespace Meldabex.Core.ViewModels.Tables.Items
{
    public class TTMatchGroupItemVm : TTGroupItemVm
    {
        public MatchInfo Model { get; }
        public MvxObservableCollection<MatchItemVM> MatchItems { get; } = new MvxObservableCollection<MatchItemVM>();

        public TTMatchGroupItemVm(MatchInfo model, List<Match> matches)
        {
            Model = model;

            Tab = model.TourName;

            if (!matches.IsNullOrEmpty())
            {
                // Select is deferred, so Items and MatchItems each enumerate it and hold separate
                // MatchItemVM instances. With null or empty matches, Items stays null and
                // MatchItems stays the empty initializer.
                var items = matches.Select(x => new MatchItemVM(x) { 
                    HideButtonsView = true
                });
                Items = new MvxObservableCollection<MatchItemVM>(items);
                MatchItems = new MvxObservableCollection<MatchItemVM>(items);
            }
        }
    }
}
