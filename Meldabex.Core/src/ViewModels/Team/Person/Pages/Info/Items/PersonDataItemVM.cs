/*
 * Immutable title and text pair shown as one row of a person's personal data, such as birthdate or
 * height.
 */
namespace Meldabex.Core.ViewModels.Team.Person.Pages.Info.Items
{
    public class PersonDataItemVM
    {
        public string Title { get; }
        public string Text { get; }

        public PersonDataItemVM(string title, string text)
        {
            Text = text;
            Title = title;
        }
    }
}
