using System;
using System.Threading;
using Acr.UserDialogs;
using ConnectionBase.Exceptions;
using ConnectionBase.Services;
using Meldabex.Core.Resources.Global;
using Microsoft.AppCenter.Crashes;
using WellaNor.Base.Core.Services.Analytics;
using MvvmCross;
using MvvmCross.Logging;
using MvvmCross.Navigation;
using MvvmCross.ViewModels;

namespace Meldabex.Core.ViewModels._base
{
    /// <summary>
    /// Resolves navigation, logging and analytics from the IoC container in the constructor, so
    /// these must be registered before any view model is created.
    /// </summary>
    public class BaseViewModel : MvxNotifyPropertyChanged
    {
        public BaseViewModel() : base()
        {
            NavigationService = Mvx.IoCProvider.Resolve<IMvxNavigationService>();
            MvxTrace = Mvx.IoCProvider.Resolve<IMvxLog>();
            AnalyticsNotifyingService = Mvx.IoCProvider.Resolve<IAnalyticsNotifyingService>();
        }

        public IMvxNavigationService NavigationService { get; }

        protected IMvxLog MvxTrace { get; }
		protected IAnalyticsNotifyingService AnalyticsNotifyingService { get; }

		/// <summary>
		/// Navigates with a token that is never cancelled, and the returned task is not awaited.
		/// </summary>
		protected void ShowViewModel<T>(IMvxBundle presentationBundle = null) where T : IMvxViewModel
			=> NavigationService.Navigate<T>(presentationBundle, new CancellationToken());

		protected void ShowViewModel(Type vmType)
			=> NavigationService.Navigate(vmType, null, new CancellationToken());

		/// <summary>
		/// A failed request tells the user the data could not be loaded; a cancelled one (the
		/// screen went away) says nothing.
		/// </summary>
		public virtual void OnConnectionException(ConnectionException exception)
		{
			MvxTrace.ErrorException("Request failed: ", exception);
			if (exception.Reason != RequestCancelReason.Manual)
				Mvx.IoCProvider.Resolve<IUserDialogs>().Alert(GlobalResources.FailToLoadData);
		}

		/// <summary>
		/// Logs and reports any other failure; a cancelled task is not one.
		/// </summary>
		public virtual void OnException(Exception exception)
		{
			if (exception is OperationCanceledException)
				return;
			MvxTrace.ErrorException("Unexpected error: ", exception);
			Crashes.TrackError(exception);
		}
    }
}
