/*
 * Backs a paged image viewer opened through navigation with a PhotoViewerBundle. The
 * framework-facing InitFromBundle keeps a copy of the raw bundle data, reads the typed bundle and
 * hands it to the private overload. That overload picks the navigation style and builds one
 * PhotoItemVM per image. It then sets the starting index, description and web link. The close
 * command closes this view model, and the share command passes the description and web link to the
 * platform share sheet.
 */
using MvvmCross.Commands;
using MvvmCross.ViewModels;
using System.Collections.Generic;
using System.Linq;
using Xamarin.Essentials;
using Meldabex.Core.Extentions;
using Meldabex.Core.Models;
using Meldabex.Core.ViewModels.PhotoViewer.Items;
using Meldabex.Core.Resources.Global;
using System;
using System.Reflection;
using Meldabex.Core.Models.Bundles;

namespace Meldabex.Core.ViewModels.PhotoViewer
{
    public class PhotoViewerViewModel : BasePageViewModel
    {
        private IMvxCommand _closeCommand;
        public IMvxCommand CloseCommand => _closeCommand ?? (_closeCommand = new MvxCommand(OnCloseExecute));

        private IMvxCommand _shareCommand;
        public IMvxCommand ShareCommand => _shareCommand ?? (_shareCommand = new MvxCommand(OnShareExecute));



        #region ----- Private fields -----

        private string _title;
        private List<PhotoItemVM> _items;
        private string _description;
        private int _selectedIndex;

        #endregion

        #region ----- Public Properties -----
        public string WebUrl { get; set; }

        public string Title
        {
            get => _title;
            set => SetProperty(ref _title, value);
        }

        public List<PhotoItemVM> Items
        {
            get => _items;
            set => SetProperty(ref _items, value);
        }

        public string Description
        {
            get => _description;
            set => SetProperty(ref _description, value);
        }

        /// <summary>
        /// Title is a 1-based position counter: with SelectedIndex 0 and 5 items it reads "1 {Of}
        /// 5", where Of is a localized resource word.
        /// </summary>
        public int SelectedIndex
        {
            get => _selectedIndex;
            set
            {
                _selectedIndex = value;
                Title = $"{value + 1} {GlobalResources.Of} {Items.Count}";
            }
        }
        #endregion

        private void InitFromBundle(PhotoViewerBundle parameters)
        {
            // A Default navigation type is replaced by a modal presentation; any other requested
            // type is kept as is.
            VmNavigationType = parameters.NavigationType == NavigationType.Default ? NavigationType.PresentModal : parameters.NavigationType;


            // Images are read only when the raw image string is non-empty; otherwise the viewer
            // starts with an empty list.
            if (!string.IsNullOrEmpty(parameters.ImagesRawString))
            {
                Items = new List<PhotoItemVM>(parameters.Images.Select(SetupItem));
            }
            else
            {
                Items = new List<PhotoItemVM>();
            }

            // Set after Items is filled, because the setter reads Items.Count to build the title.
            SelectedIndex = parameters.SelectedIndex;
            Description = parameters.Description;
            WebUrl = parameters.WebUrl;
        }

        private PhotoItemVM SetupItem(API.Models.Image model)
        {
            return new PhotoItemVM(model);
        }
        #region ----- Private Command  -----

        private void OnCloseExecute()
        {
            Close(this);
        }

        private void OnShareExecute()
        {
            // Argument and target-invocation exceptions raised by the share call are ignored, and
            // the viewer stays as it was.
            try
            {
                Share.RequestAsync(new ShareTextRequest
                {
                    Text = Description,
                    Uri = WebUrl
                });
            }
            catch (TargetInvocationException) { }
            catch (ArgumentException) { }
        }


        #endregion


        protected override void InitFromBundle(IMvxBundle parameters)
        {
            SaveBundle = new MvxBundle(parameters.Data);
            var data = parameters.ReadAs<PhotoViewerBundle>();
            InitFromBundle(data);
        }
    }
}
