/*
 * Base for the match screen tabs. Each tab gets a fixed Type and a localized Title when it is
 * constructed, and receives the match through SetItems. Derived tabs override SetItems and call
 * the base so that Match is stored before they use it. The generic variant adds one Items
 * collection, created once and never replaced, so views can bind to it for the tab's lifetime.
 */
using System;
using MvvmCross.ViewModels;
using Meldabex.Core.Models;
using Meldabex.Core.Resources.Matches;
using System.Threading.Tasks;

namespace Meldabex.Core.ViewModels.Matches.Match.Items.Abstract
{
    public abstract class BaseMatchTabViewModel : BasePageViewModel
    {
        private bool _isSelected;
        private bool _reloading;

        public BaseMatchTabViewModel(MatchTabType type)
        {
            Type = type;
            Title = GetTitle(type);
        }
        
        protected Meldabex.API.Models.Match Match { get;  private set; }

        public MatchTabType Type { get; }

        public string Title { get; }

        public bool IsSelected { get => _isSelected; set => SetProperty(ref _isSelected, value); }

        public bool Reloading { get => _reloading; set => SetProperty(ref _reloading, value); }

        public virtual Task SetItems(Meldabex.API.Models.Match match, bool isMatchCacheSameWithResponse = false)
        {
            Match = match;
            return Task.CompletedTask;
        }

        /// <summary>
        /// Only Live, Composition and Statistics have titles; any other tab type gets an empty
        /// string.
        /// </summary>
        private string GetTitle(MatchTabType type)
        {
            switch (type)
            {
                case MatchTabType.Live:
                    return MatchesResources.Live;
                case MatchTabType.Composition:
                    return MatchesResources.Composition;
                case MatchTabType.Statistics:
                    return MatchesResources.Statistics;
            }
            return string.Empty;
        }
    }
    public abstract class BaseMatchTabViewModel<TItem> : BaseMatchTabViewModel
    {
        public BaseMatchTabViewModel(MatchTabType type) : base(type)
        {
            Items = new MvxObservableCollection<TItem>();
        }

        public MvxObservableCollection<TItem> Items { get; }

        /// <summary>
        /// This is computed, so it raises no change notice by itself; derived tabs raise
        /// IsAvailableItems after they change Items.
        /// </summary>
        public bool IsAvailableItems => Items?.Count != 0;
    }
}
