/*
 * Wraps one API image as a bindable list item, copying the image's URL into ImageUrl so bound
 * views are notified when it changes.
 */
using MvvmCross.ViewModels;
using Meldabex.API.Models;

namespace Meldabex.Core.ViewModels.PhotoViewer.Items
{
    public class PhotoItemVM : MvxViewModel
    {
        private string _imageUrl;

        internal Image Model
        {
            get;
        }
        
        public string ImageUrl
        {
            get => _imageUrl;
            set => SetProperty(ref _imageUrl, value);
        }


        public PhotoItemVM(Image model)
        {
            Model = model;
            ImageUrl = model.ImageUrl;
        }

    }
}
