/*
 * Adds pull-to-refresh and paged loading on top of the page base class. Subclasses supply
 * ReloadContent and LoadMoreContent. Each command guards its work with its own busy flag and skips
 * it while the page is loading, so a repeated request is dropped while the previous one is still
 * running.
 */
using MvvmCross.Commands;
using System;
using System.Threading.Tasks;

namespace Meldabex.Core.ViewModels
{
    public abstract class RefreshViewModel : BasePageViewModel
    {
        public IMvxAsyncCommand ReloadCommand { get; }

        public IMvxCommand MoreCommand { get; }

        protected abstract Task ReloadContent();
        protected abstract Task LoadMoreContent();

        #region Fields

        private bool _canLoadMore = true;
        private bool _loadingMore;
        private bool _reloading;

        #endregion

        #region Constructor
        public RefreshViewModel() : base()
        {
            // The third argument turns off concurrent execution of the async command.
            ReloadCommand = new MvxAsyncCommand(OnReloadExecute, null, false);

            // The command's CanExecute reads CanLoadMore, so a subclass sets CanLoadMore to false
            // to stop requesting further pages.
            MoreCommand = new MvxCommand(OnMoreExecute, () => CanLoadMore);
        }
        #endregion

        #region Properties

        /// <summary>
        /// The notification is sent on the main thread because this flag changes around background
        /// loads; CanLoadMore below does the same.
        /// </summary>
        public bool LoadingMore
        {
            get { return _loadingMore; }
            set
            {
                _loadingMore = value;
                InvokeOnMainThread(() => RaisePropertyChanged(() => LoadingMore));
            }
        }

        public bool CanLoadMore
        {
            get { return _canLoadMore; }
            set
            {
                _canLoadMore = value;
                InvokeOnMainThread(() => RaisePropertyChanged(() => CanLoadMore));
            }
        }

        public virtual bool Reloading
        {
            get { return _reloading; }
            set
            {
                _reloading = value;
                RaisePropertyChanged(() => Reloading);
            }
        }

        #region Commands

        /// <summary>
        /// Unlike OnMoreExecute, this method does not catch exceptions from ReloadContent, so they
        /// reach the command after Reloading has been cleared.
        /// </summary>
        private async Task OnReloadExecute()
        {
            if (Loading || Reloading)
                return;

            Reloading = true;
            try
            {
                var reloadTask = ReloadContent();
                // A subclass may return null instead of a task, and that counts as finished.
                if (reloadTask != null)
                    await reloadTask;
            }
            finally
            {
                // Cleared in a finally block so a failed reload does not block later reloads.
                Reloading = false;
            }
        }

        /// <summary>
        /// async void: exceptions from LoadMoreContent are not observed by the command, so they
        /// are caught here and LoadingMore is cleared.
        /// </summary>
        private async void OnMoreExecute()
        {
            if (Loading || LoadingMore || !CanLoadMore)
                return;

            LoadingMore = true;
            try
            {
                var loadMoreTask = LoadMoreContent();
                if (loadMoreTask != null)
                    await loadMoreTask;
            }
            catch (Exception ex)
            {
                // A failed page load leaves the list as it was; the user may try again.
                OnException(ex);
            }
            finally
            {
                LoadingMore = false;
            }
        }

        #endregion


        #endregion
    }
}
