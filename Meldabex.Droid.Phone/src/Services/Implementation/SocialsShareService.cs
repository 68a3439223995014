using System.Threading.Tasks;
using Microsoft.Maui.Media;
using Xamarin.Essentials;
using Meldabex.Core.Services;

namespace Meldabex.Droid.Phone.Services.Implementation
{
    /// <summary>
    /// Posts a photo with the match's text to Instagram through the share sheet, and opens Swarm
    /// for a check-in.
    /// </summary>
    public class SocialsShareService : ISocialsShareService
    {
        private const string SwarmUrl = "https://www.swarmapp.com/";

        /// <summary>
        /// Nothing is shared when the user picks no photo.
        /// </summary>
        public async Task TakePhotoAndPostToInstagram(string shareText)
        {
            var photo = await MediaPicker.Default.PickPhotoAsync();
            if (photo == null)
                return;

            await Share.RequestAsync(new ShareTextRequest
            {
                Title = "Instagram",
                Text = shareText,
                Uri = photo.FullPath
            });
        }

        public void SwarmCheckIn()
        {
            Browser.OpenAsync(SwarmUrl);
        }
    }
}
