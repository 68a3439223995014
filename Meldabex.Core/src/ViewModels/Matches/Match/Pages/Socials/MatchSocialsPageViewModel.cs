/*
 * Socials tab of a match page. It holds one feed view model per social network and loads all feeds
 * in parallel once the page starts. The list built in the constructor holds only a Twitter feed.
 * Loading stays true until the LoadContent task of every feed has finished.
 * SelectionChangedCommand only records which feed the view selected.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using MvvmCross.Commands;
using Meldabex.API.Models;
using Meldabex.API.Services;
using Meldabex.Core.ViewModels.Matches.Match.Models;
using Meldabex.Core.ViewModels.Matches.Match.Pages.Socials.Items;
using MvvmCross.ViewModels;

namespace Meldabex.Core.ViewModels.Matches.Match.Pages.Socials
{
    public class MatchSocialsPageViewModel : BasePageViewModel, IMatchPageViewModel
    {
        #region Commands

        private IMvxCommand _selectionChangedCommand;
        public IMvxCommand SelectionChangedCommand => _selectionChangedCommand ?? (_selectionChangedCommand = new MvxCommand<MatchSocialTypeItemVM>(OnSelectionChangedExecute));
        #endregion

        private bool _started;
        /// <summary>
        /// Becomes true in Start, right after the load is queued, and is never reset.
        /// </summary>
        public bool Started => _started;

        public API.Models.Match Model { get; }

        public MatchPageType Type => MatchPageType.Socials;

        #region Properties
        private MatchSocialTypeItemVM _selectedItem;

        public MatchSocialTypeItemVM SelectedItem
        {
            get => _selectedItem;
            set => SetProperty(ref _selectedItem, value);
        }

        private List<MatchSocialTypeItemVM> _items;

        public List<MatchSocialTypeItemVM> Items
        {
            get => _items;
            set => SetProperty(ref _items, value);
        }
        #endregion


        public MatchSocialsPageViewModel(API.Models.Match model)
        {
            Model = model;

            Items = new List<MatchSocialTypeItemVM>
            {
                new MatchSocialTypeItemVM(MatchSocialType.Twitter, model)
            };
        }

        private async Task LoadContent()
        {
            Loading = true;

            // Each feed catches its own exceptions inside its task. So WhenAll completes, and
            // Loading is cleared, even when one feed fails.
            await Task.WhenAll(Items.Select(x => x.LoadContent()));

            Loading = false;
        }

        private void OnSelectionChangedExecute(MatchSocialTypeItemVM item)
        {
            SelectedItem = item;
        }

        public override void Start()
        {
            base.Start();
            // Start returns without waiting for the load to finish.
            Task.Run(LoadContent);
            _started = true;
        }
    }
}
