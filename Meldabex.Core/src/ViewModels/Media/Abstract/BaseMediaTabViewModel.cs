/*
 * Base view models for media tabs. The non-generic class keeps a selection flag that raises change
 * notification through SetProperty. Subclasses must supply a Title and an InitAsync loader. The
 * generic class adds a filter typed by its item view model.
 */
using System.Threading.Tasks;
using Meldabex.Core.ViewModels.Filter;

namespace Meldabex.Core.ViewModels.Media.Abstract
{
    public abstract class BaseMediaTabViewModel : RefreshViewModel
    {
        #region Fields 
        /// <summary>
        /// Backing field for IsSelected; SetProperty raises the change only when the value differs.
        /// </summary>
        private bool _isSelected;

        #endregion 

        #region Property 

        public bool IsSelected
        {
            get => _isSelected;
            set => SetProperty(ref _isSelected, value);
        }

        #endregion 

        #region methods 
        public abstract Task InitAsync();
        #endregion 

        #region Abstract property 
        
        public abstract string Title { get; }

        #endregion

    }

    public abstract class BaseMediaTabViewModel<TFilterItem> : BaseMediaTabViewModel where TFilterItem : IFilterItemViewModel
    {
        #region Property 

        /// <summary>
        /// Subclasses assign this themselves; the base class never creates it.
        /// </summary>
        public FilterViewModel<TFilterItem> Filter { get; protected set; }
        #endregion

    }
}
