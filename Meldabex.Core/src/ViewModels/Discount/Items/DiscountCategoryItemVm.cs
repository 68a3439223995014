/*
 * Wraps one discount category for a picker, showing its variant names and turning a chosen name
 * back into a filter value. SelectionChangedCommand sets SelectedVariant, which looks the name up
 * among the model's variants, and then calls the parent's callback with this item.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows.Input;

using Meldabex.API.Models;

using MvvmCross.Commands;
using MvvmCross.ViewModels;

namespace Meldabex.Core.ViewModels.Discount.Items
{
    public class DiscountCategoryItemVm : MvxViewModel
    {
        private Action<DiscountCategoryItemVm> _onVariantSelected;
        private ICommand _selectionChangedCommand;

        private string _name;
        private string _selectedVariant;

        public ICommand SelectionChangedCommand
        {
            get
            {
                return _selectionChangedCommand ?? (_selectionChangedCommand = new MvxCommand<string>(OnSelectionChangedExecute));
            }
        }

        internal DiscountCategory Model { get; }

        /// <summary>
        /// A copy of the category with the same Id and only the chosen variant, used directly as a
        /// filter entry.
        /// </summary>
        public DiscountCategory SelectedValue { get; private set; }

        /// <summary>
        /// Null when the model has no variants.
        /// </summary>
        public List<string> Variants { get; }

        public string Name
        {
            get { return _name; }
            set
            {
                SetProperty(ref _name, value);
            }
        }

        public string SelectedVariant
        {
            get { return _selectedVariant; }
            set
            {
                SetProperty(ref _selectedVariant, value);

                // Matching is by exact name, and the first matching variant wins. If no variant
                // matches, SelectedValue keeps its previous value.
                if (Model.Variants.IsNullOrEmpty() == false)
                {
                    var variant = Model.Variants.FirstOrDefault(x => x.Name == value);
                    if (variant != null)
                    {
                        SelectedValue = new DiscountCategory
                        {
                            Id = Model.Id,
                            Variants = new List<DiscountCategoriesVariant> { variant }
                        };
                    }
                }
            }
        }

        public DiscountCategoryItemVm(DiscountCategory model, Action<DiscountCategoryItemVm> onVariantSelected)
        {
            _onVariantSelected = onVariantSelected;

            Model = model;
            Name = model.Name;

            if (model.Variants.IsNullOrEmpty() == false)
            {
                Variants = model.Variants.Select(x => x.Name).ToList();
            }
        }

        /// <summary>
        /// The variant is set before the callback runs, so the parent sees the updated
        /// SelectedValue.
        /// </summary>
        private void OnSelectionChangedExecute(string item)
        {
            SelectedVariant = item;
            _onVariantSelected?.Invoke(this);
        }
    }
}
