/*
 * Provides the media tab of a person screen. It hands itself to a MediaContentFrame as the data
 * provider. GetPhotos and GetVideos fetch the person's photos and videos for the stored id and
 * person type.
 */
using MvvmCross.ViewModels;
using System.Threading.Tasks;
using Meldabex.API.Models;
using System.Collections.Generic;
using Meldabex.Core.ViewModels.Team.Person.Models;
using Meldabex.Core.ViewModels._base.Frames.MediaContent;
using Meldabex.Core.Services;
using Meldabex.API.Services;

namespace Meldabex.Core.ViewModels.Team.Person.Pages
{
    public class PersonMediaPageViewModel : BasePageViewModel, IPersonPageViewModel, IMediaContentDataProvider
    {
        private readonly TeamPlayer _model;
        private readonly PersonType _personType;

        public MediaContentFrame MediaContentFrame { get; }
        public PersonPageType Type => PersonPageType.Media;

        private bool _isVmStarted;
        public bool Started => _isVmStarted;
        private readonly ITeamsService _apiService;

        public PersonMediaPageViewModel(ITeamsService apiService, TeamPlayer model, PersonType personType)
        {
            _model = model;
            _personType = personType;

            MediaContentFrame = new MediaContentFrame(this);
            _apiService = apiService;
        }

        public Task<List<MediaPhoto>> GetPhotos()
        {
            // Both requests pass the page's unbind cancellation token.
            return _apiService.GetPersonPhotos(_model.Id, _personType, OnUnbindCTS.Token);
        }

        public Task<List<MediaVideo>> GetVideos()
        {
            return _apiService.GetPersonVideos(_model.Id, _personType, OnUnbindCTS.Token);
        }

        public override void Start()
        {
            base.Start();

            // base.Start runs on every call, but the frame is started only once per instance.
            if (!_isVmStarted)
            {
                _isVmStarted = true;
                MediaContentFrame.Start();
            }
        }
    }
}
