/*
 * Maps a list of stats parameters one to one, in order, into icon, value and name rows for a
 * person's short stats section. Title is empty, so the section has no heading text.
 */
using System.Collections.Generic;
using System.Linq;
using Meldabex.API.Models;
using Meldabex.Core.ViewModels.Team.Person.Models;

namespace Meldabex.Core.ViewModels.Team.Person.Pages.Info.Items.Stats
{
    public class PersonInfoShortStatsItemVM : IPersonInfoItemVM
    {
        public List<PIStatsParameterItemVM> Items { get; set; }

        public PersonInfoType Type => PersonInfoType.Stats;

        public string Title => string.Empty;

        public PersonInfoShortStatsItemVM(List<StatsParameter> stats)
        {
            Items = new List<PIStatsParameterItemVM>(stats.Select(x => SetupItem(x)));
        }

        private PIStatsParameterItemVM SetupItem(StatsParameter x)
        {
            return new PIStatsParameterItemVM(x);
        }
    }

    public class PIStatsParameterItemVM
    {
        public string IconBase64 { get; set; }

        public string Value { get; set; }

        public string Name { get; set; }

        public PIStatsParameterItemVM(StatsParameter parameter)
        {
            // IconBase64 takes the icon string as given; nothing is decoded here.
            IconBase64 = parameter.Icon;
            Value = parameter.Value;
            Name = parameter.ValueName;
        }
    }
}
