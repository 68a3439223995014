/*
 * Wraps a Tag for binding, copying its Title into Name once at construction while keeping the
 * model for navigation.
 */
using MvvmCross.ViewModels;
using Meldabex.API.Models;

namespace Meldabex.Core.ViewModels.PhotoNews.Items
{
    public class TagItemVM : MvxViewModel
    {
        internal Tag Model { get; set; }

        private string _name;

        public string Name
        {
            get => _name;
            set => SetProperty(ref _name, value);
        }

        public TagItemVM(Tag model)
        {
            Model = model;
            Name = model.Title;
        }
    }
}
