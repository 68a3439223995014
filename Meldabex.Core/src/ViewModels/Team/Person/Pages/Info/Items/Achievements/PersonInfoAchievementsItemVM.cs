/*
 * Shows a person's achievements collapsed to at most five entries until the expand command runs,
 * then rebuilds Items with every achievement. Each entry holds the shared ExpandCommand and the
 * value Expanded had when the entry was built. Items raises no change notification, so the
 * callback passed to the constructor is how the host learns to redraw.
 */
using System.Collections.Generic;
using System.Linq;
using MvvmCross;
using MvvmCross.Commands;
using Meldabex.API.Models;
using Meldabex.API.Services;
using Meldabex.Core.Resources.Team;
using Meldabex.Core.ViewModels.Team.Person.Models;

namespace Meldabex.Core.ViewModels.Team.Person.Pages.Info.Items.Achievements
{
    public class PersonInfoAchievementsItemVM : IPersonInfoItemVM
    {
        private readonly List<Achievement> _achievements;
        private IMvxCommand _expandCommand;

        public List<PIAchievmentItemVM> Items { get; private set; }
        private System.Action OnExpandCallback { get; }

        public IMvxCommand ExpandCommand => _expandCommand ??
                (_expandCommand = new MvxCommand(OnExpandExecute));

        public PersonInfoType Type => PersonInfoType.Achievements;

        public string Title => TeamResources.PersonAchievements;

        public bool Expanded { get; set; }

        public PersonInfoAchievementsItemVM(List<Achievement> achievements, System.Action onExpandCallback)
        {
            _achievements = achievements;
            OnExpandCallback = onExpandCallback;
            // Takes the first min(count, 5) achievements: 8 yields the first 5, 3 yields all 3,
            // and an empty list yields none.
            Items = new List<PIAchievmentItemVM>(achievements.GetRange(0, (achievements.Count < 5) ? achievements.Count : 5).Select(x => SetupItem(x)));
        }

        private PIAchievmentItemVM SetupItem(Achievement x)
        {
            // Expanded is copied into the item at creation, so existing items keep their old
            // value; only items built after expanding see true.
            return new PIAchievmentItemVM(x, ExpandCommand, Expanded);
        }

        private void OnExpandExecute()
        {
            // Expanded is set before rebuilding so that every new item is created with true.
            Expanded = true;
            Items = new List<PIAchievmentItemVM>(_achievements.Select(x => SetupItem(x)));
            OnExpandCallback?.Invoke();
        }
    }

    public class PIAchievmentItemVM
    {
        public string IconBase64 { get; set; }

        public string Date { get; set; }

        public string Name { get; set; }

        public bool Expanded { get; set; }

        public IMvxCommand ExpandCommand { get; set; }

        public PIAchievmentItemVM(Achievement model, IMvxCommand expandCommand, bool expanded)
        {
            Expanded = expanded;
            ExpandCommand = expandCommand;
            IconBase64 = model.Icon;
            Date = model.DateName;
            Name = model.Title;
        }
    }
}
