/*
 * Wraps one news record as a list row. The constructor copies the display fields from the API
 * model once, formats the publication date and decides from the web link whether sharing is
 * offered. ShareCommand is built on first access and passes the title, description and link to the
 * platform share sheet. Only PreviewPhotoUrl raises change notifications; the other fields stay
 * fixed after construction.
 */
using System.ComponentModel.DataAnnotations;
using MvvmCross;
using MvvmCross.Commands;
using Xamarin.Essentials;
using Meldabex.API.Models;
using Meldabex.Core.Models;
using Meldabex.Core.Resources;
using System;

namespace Meldabex.Core.ViewModels.News.Items
{
    using News = Meldabex.API.Models.News;

    public class NewsItemVm : BasePageViewModel, IAdFoxViewModel
    {
        private IMvxCommand _shareCommand;
        private string previewPhotoUrl;

        /// <summary>
        /// The command is created once and cached in _shareCommand, so every later read returns the
        /// same instance.
        /// </summary>
        public IMvxCommand ShareCommand => _shareCommand ?? (_shareCommand = new MvxCommand(() => 
        {
            var shareRequest = new ShareTextRequest() 
            {
                Title = Title,
                Text = Description,
                Uri = Model.WebUrl
            };
            Share.RequestAsync(shareRequest);
        }));
        
        internal News Model { get; private set; }
        public string Glyph { get; private set; }
        public string Date { get; private set; }
        public string Category { get; private set; }
        public string Title { get; private set; }
        public string Description { get; private set; }
        public string PreviewPhotoUrl
        {
            get => previewPhotoUrl;
            set
            {
                // SetProperty notifies the view only when the URL actually changes.
                SetProperty(ref previewPhotoUrl, value);
            }
        }
        public bool ShareAvailable { get; private set; }
        public string WebUrl => Model.WebUrl;
        public AFItemType ItemType => AFItemType.Content;

        public NewsItemVm(News model)
        {
            Model = model;
            Glyph = model.Glyph;
            Date = model.PublicationDate.ToPrettyDateString(false);
            Category = model.CategoryName;
            Title = model.Title;
            Description = model.Description;
            PreviewPhotoUrl = model.PreviewPhotoUrl;
            // Worked out once here, so a model with an empty WebUrl hides sharing for the life of
            // this row.
            ShareAvailable = !model.WebUrl.IsNullOrEmpty();
        }
    }
}
