/*
 * Adapts a team player for search results. Photo, number, name and role pass straight through from
 * the model. The constructor builds a list of label/value rows holding only the personal details
 * the player actually has.
 */
using System.Collections.Generic;
using Meldabex.API.Models;
using Meldabex.Core.Resources.Team;
using Meldabex.Core.ViewModels._base;
using Meldabex.Core.ViewModels.Team.Person.Pages.Info.Items;

namespace Meldabex.Core.ViewModels.Search.Items
{
    public class PersonSearchViewModel : BaseViewModel
    {
        public TeamPlayer Model { get; }
        public string CoverPhotoUrl => Model.Photo;
        public string PersonPhotoUrl => Model.PhotoPreviewUrl;
        /// <summary>
        /// A missing number is shown as an empty string rather than null.
        /// </summary>
        public string Number => Model.Number?.ToString() ?? string.Empty;
        public string FullName => Model.FullName;
        public string RoleName => Model.RoleName;
        public List<PersonDataItemVM> PersonData { get; } = new List<PersonDataItemVM>();


        public PersonSearchViewModel(TeamPlayer model)
        {
            Model = model;

            // Rows are added in a fixed order (birthdate, age, citizenship, height, weight), and
            // each is skipped when its value is absent or empty.
            if (!model.Birthdate.IsNullOrEmpty())
            {
                PersonData.Add(new PersonDataItemVM(TeamResources.PersonInfoBirthdate, model.Birthdate));
            }

            if (model.Age.HasValue)
            {
                // Age reads as the number plus a word form that StringPostfixCase picks from three
                // localized variants, based on the number.
                PersonData.Add(new PersonDataItemVM(TeamResources.PersonInfoAge,
                                                    string.Format("{0} {1}",
                                                                  model.Age.Value,
                                                                  model.Age.Value.StringPostfixCase(TeamResources.OneAge,
                                                                                                    TeamResources.TwoAge,
                                                                                                    TeamResources.FiveAge))));
            }

            if (!model.Citizenship.IsNullOrEmtpy())
            {
                PersonData.Add(new PersonDataItemVM(TeamResources.PersonInfoCitizenship, model.Citizenship));
            }

            if (!model.Height.IsNullOrEmtpy())
            {
                PersonData.Add(new PersonDataItemVM(TeamResources.PersonInfoHeight, model.Height));
            }

            if (!model.Weight.IsNullOrEmtpy())
            {
                PersonData.Add(new PersonDataItemVM(TeamResources.PersonInfoWeight, model.Weight));
            }
        }
    }
}
