/*
 * Selectable entry for one MatchPageType; Type stays fixed, while Selected notifies bindings when
 * it changes.
 */
using MvvmCross.ViewModels;
using Meldabex.Core.ViewModels.Matches.Match.Models;

namespace Meldabex.Core.ViewModels.Matches.Match.Items
{
    public class MatchPageTypeItemVM : MvxViewModel
    {
        private bool _selected;
        public MatchPageType Type { get; }
        public bool Selected
        {
            get => _selected;
            // SetProperty raises a change notification only when the value actually differs.
            set => SetProperty(ref _selected, value);
        }

        public MatchPageTypeItemVM(MatchPageType type)
        {
            Type = type;
        }
    }
}
