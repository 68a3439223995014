/*
 * Row item of a statistics group that copies a parameter's Title into Name and its Value into
 * Value.
 */
using Meldabex.API.Models;

namespace Meldabex.Core.ViewModels.Team.Person.Pages.Stats.Items
{
    public class PersonStatsParameterItemVM
    {
        public string Name { get; }
        public string Value { get; }

        public PersonStatsParameterItemVM(PersonStatsParameter model)
        {
            Name = model.Title;
            Value = model.Value;
        }
    }
}
