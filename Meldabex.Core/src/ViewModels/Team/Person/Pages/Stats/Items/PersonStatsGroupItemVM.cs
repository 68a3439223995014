/*
 * Turns a titled group of statistics parameters into a group whose Items wrap each parameter in a
 * PersonStatsParameterItemVM; a null or empty list gives an empty Items list, never null.
 */
using System.Collections.Generic;
using System.Linq;
using Meldabex.API.Models;

namespace Meldabex.Core.ViewModels.Team.Person.Pages.Stats.Items
{
    public class PersonStatsGroupItemVM
    {
        public string GroupTitle { get; }
        public List<PersonStatsParameterItemVM> Items { get; }

        public PersonStatsGroupItemVM(string groupTitle, List<PersonStatsParameter> parameters)
        {
            GroupTitle = groupTitle;
            Items = parameters.IsNullOrEmpty()
                    ? new List<PersonStatsParameterItemVM>()
                    : new List<PersonStatsParameterItemVM>(parameters.Select(x => SetupItem(x)));
        }

        private PersonStatsParameterItemVM SetupItem(PersonStatsParameter x)
        {
            return new PersonStatsParameterItemVM(x);
        }
    }
}
