/*
 * Wraps a match team model in bindable display fields. They are copied once at construction, so
 * later changes to the model are not reflected.
 */
using MvvmCross.ViewModels;
using Meldabex.API.Models;

namespace Meldabex.Core.ViewModels.Frames
{
    public class TeamFrame : MvxNotifyPropertyChanged
    {
        internal MatchTeam Model { get; }

        private string _logoBase64;
        public string LogoBase64
        {
            get => _logoBase64;
            set
            {
                SetProperty(ref _logoBase64, value);
            }
        }

        private string _name;
        public string Name
        {
            get => _name;
            set
            {
                SetProperty(ref _name, value);
            }
        }

        private string _location;
        public string Location
        {
            get => _location;
            set
            {
                SetProperty(ref _location, value);
            }
        }

        bool isOurTeam;
        public bool IsOurTeam
        {
            get => isOurTeam;
            set
            {
                SetProperty(ref isOurTeam, value);
            }
        }

        /// <summary>
        /// model must not be null. Location joins city and country with a comma and a space, so a
        /// null part leaves the separator on its own at that side.
        /// </summary>
        public TeamFrame(MatchTeam model)
        {
            Model = model;

            LogoBase64 = model.Logo;
            Name = GetTeamName();
            Location = model.City + ", " + model.Country;
            IsOurTeam = model.IsOurTeam;
        }

        private string GetTeamName()
        {
            // Names of up to 11 characters are shown in full. A longer name is replaced by the
            // abbreviation unless the abbreviation is empty; for example, a 14-character name with
            // an abbreviation set shows the abbreviation.
            return Model.Name.Length <= 11 || Model.Abbreviation.IsNullOrEmtpy() ? Model.Name : Model.Abbreviation;
        }
    }
}
