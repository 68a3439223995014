/*
 * Supplies the match media page: it owns a MediaContentFrame built with itself as the data
 * provider, so the frame asks this view model for the match's photos and videos. Start runs the
 * frame once and attaches a property-change handler, and Unbind detaches that handler before base
 * cleanup.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Threading.Tasks;
using MvvmCross;
using MvvmCross.ViewModels;
using Meldabex.API.Models;
using Meldabex.API.Services;
using Meldabex.Core.Models;
using Meldabex.Core.Models.Bundles;
using Meldabex.Core.Services;
using Meldabex.Core.ViewModels._base;
using Meldabex.Core.ViewModels._base.Frames.MediaContent;
using Meldabex.Core.ViewModels.Matches.Match.Models;

namespace Meldabex.Core.ViewModels.Matches.Match.Pages.Media
{
    /// <summary>
    /// match/{matchId}/media
    /// </summary>
    public class MatchMediaPageViewModel : BasePageViewModel, IMatchPageViewModel, IMediaContentDataProvider
    {
        private       bool                     _isVmStarted;
        public        Meldabex.API.Models.Match   Model { get; }
        public        bool                     Started => _isVmStarted;
        public        MatchPageType            Type => MatchPageType.Media;

        public MediaContentFrame MediaContentFrame { get; }

        public MatchMediaPageViewModel(Meldabex.API.Models.Match model)
        {
            Model = model;
            MediaContentFrame = new MediaContentFrame(this);
        }
        
        void MediaContentFrame_PropertyChanged(object sender, PropertyChangedEventArgs e)
        {
        }

        /// <summary>
        /// Both fetches pass the match id and the token from OnUnbindCTS, so a request tied to that
        /// source can be cancelled through it.
        /// </summary>
        public Task<List<MediaPhoto>> GetPhotos()
        {
            return Mvx.Resolve<IMatchesService>().GetPhotos(Model.Id, OnUnbindCTS.Token);
        }

        public Task<List<MediaVideo>> GetVideos()
        {
            return Mvx.Resolve<IMatchesService>().GetVideos(Model.Id, OnUnbindCTS.Token);
        }

        public override void Start()
        {
            base.Start();

            // The guard stops repeated Start calls from restarting the frame or attaching the
            // handler twice.
            if (!_isVmStarted)
            {
                _isVmStarted = true;
                MediaContentFrame.Start();
                MediaContentFrame.PropertyChanged += MediaContentFrame_PropertyChanged;
            }
        }

        public override void Unbind()
        {
            MediaContentFrame.PropertyChanged -= MediaContentFrame_PropertyChanged;
            base.Unbind();
        }
    }
}
