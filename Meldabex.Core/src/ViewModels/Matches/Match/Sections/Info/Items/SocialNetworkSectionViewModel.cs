/*
 * A read-only view over SocialNetworkEventData. Each property reads the wrapped model on every
 * access, so later changes to the model show through, and a null model throws on the first
 * property read.
 */
using Meldabex.API.Models;

namespace Meldabex.Core.ViewModels.Matches.Match.Sections.Info.Items
{
    public class SocialNetworkSectionViewModel
    {
        private readonly SocialNetworkEventData model;

        public SocialNetworkSectionViewModel(SocialNetworkEventData model)
        {
            this.model = model;
        }

        public string ProfileName => model.ProfileName;

        public string ProfileNikname => model.ProfileNikname;

        public string PublicationDate => model.PublicationDate;

        public string Description => model.Description;

        public int RetweetCount => model.RetweetCount;

        public int LikeCount => model.LikeCount;

        public string ProfilePhotoUrl => model.ProfilePhotoUrl;

        public string SocialNetworkIconBase64 => model.SocialNetworkIconBase64;

        public string PublicationPhotoUrl => model.PublicationPhotoUrl;

        public string ShareLink => model.ShareLink;

        public string ConfirmationIconBase64 => model.ConfirmationIconBase64;
    }
}
