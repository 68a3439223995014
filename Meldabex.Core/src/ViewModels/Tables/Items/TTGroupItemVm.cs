/*
 * Abstract base for a group shown as a tab in tournament tables. It holds a tab label, a selection
 * flag that TournamentItemVm.SelectedItem toggles, a name, and an untyped Items list that each
 * subclass fills with its own row type.
 */
using System.Collections;
using System.Collections.Generic;
using MvvmCross.ViewModels;
using Meldabex.Core.ViewModels._base;
using Meldabex.Core.ViewModels.Matches.Items;

namespace Meldabex.Core.ViewModels.Tables.Items
{
    public abstract class TTGroupItemVm : BasePageViewModel, ITabViewModel
    {
        public string Tab
        {
            get => _tab;
            set => SetProperty(ref _tab, value);
        }

        public bool IsSelected
        {
            get => isSelected;
            set => SetProperty(ref isSelected, value);
        }

        public string Name
        {
            get => _name;
            set => SetProperty(ref _name, value);
        }

        public IList Items { get; set; }

        private string _tab;
        private bool isSelected;
        private string _name;
    }
}
