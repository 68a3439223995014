/*
 * Overrides the four type-based Navigate overloads of MvxNavigationService so that each one
 * creates the view model itself. Each builds an instance request whose parameter values come from
 * the presentation bundle, and loads the view model through ViewModelLoader. It stores that
 * instance in the request and hands both to the base overload that navigates to an existing
 * instance. A null bundle leaves ParameterValues null. Continuations use ConfigureAwait(false), so
 * code after each await is not bound to the calling context.
 */
using System;
using System.Threading;
using System.Threading.Tasks;
using MvvmCross.Core;
using MvvmCross.Exceptions;
using MvvmCross.Navigation;
using MvvmCross.Navigation.EventArguments;
using MvvmCross.ViewModels;

namespace Meldabex.Core.Services.Implementation
{
	public class KludgeNavigationService : MvxNavigationService
	{
		public KludgeNavigationService(IMvxNavigationCache navigationCache, IMvxViewModelLoader viewModelLoader)
			: base(navigationCache, viewModelLoader)
		{
		}

		public override async Task<bool> Navigate(Type viewModelType, IMvxBundle presentationBundle = null, CancellationToken cancellationToken = default)
		{
			var request = new MvxViewModelInstanceRequest(viewModelType)
			{
				ParameterValues = presentationBundle?.SafeGetData()
			};
			request.ViewModelInstance = ViewModelLoader.LoadViewModel(request, null, null);

			return await Navigate(request, request.ViewModelInstance, presentationBundle, cancellationToken).ConfigureAwait(false);
		}

		public override async Task<bool> Navigate<TParameter>(Type viewModelType, TParameter param, IMvxBundle presentationBundle = null, CancellationToken cancellationToken = default)
		{
			var request = new MvxViewModelInstanceRequest(viewModelType)
			{
				ParameterValues = presentationBundle?.SafeGetData()
			};
			request.ViewModelInstance = ViewModelLoader.LoadViewModel(request, param, null, null);

			return await Navigate(request, request.ViewModelInstance, presentationBundle, cancellationToken).ConfigureAwait(false);
		}

		public override async Task<TResult> Navigate<TResult>(Type viewModelType, IMvxBundle presentationBundle = null, CancellationToken cancellationToken = default)
		{
			var request = new MvxViewModelInstanceRequest(viewModelType)
			{
				ParameterValues = presentationBundle?.SafeGetData()
			};
			// The cast throws InvalidCastException when the loaded view model does not implement
			// IMvxViewModelResult<TResult>; the same holds for the two-type-parameter overload
			// below.
			request.ViewModelInstance = (IMvxViewModelResult<TResult>) ViewModelLoader.LoadViewModel(request, null, null);

			return await Navigate<TResult>(request, (IMvxViewModelResult<TResult>) request.ViewModelInstance, presentationBundle, cancellationToken).ConfigureAwait(false);
		}

		public override async Task<TResult> Navigate<TParameter, TResult>(Type viewModelType, TParameter param, IMvxBundle presentationBundle = null, CancellationToken cancellationToken = default)
		{
			// Created before loading so the loaded instance can be attached to it, and passed on
			// to the base overload with NavigationMode.Close as its mode.
			var navigateEventArgs = new MvxNavigateEventArgs(NavigationMode.Close, cancellationToken);

			var request = new MvxViewModelInstanceRequest(viewModelType)
			{
				ParameterValues = presentationBundle?.SafeGetData()
			};
			request.ViewModelInstance = (IMvxViewModel<TParameter, TResult>) ViewModelLoader.LoadViewModel(request, param, null, null);

			navigateEventArgs.ViewModel = request.ViewModelInstance;

			return await Navigate<TParameter, TResult>(request, (IMvxViewModel<TParameter, TResult>) request.ViewModelInstance, param, presentationBundle, cancellationToken, navigateEventArgs).ConfigureAwait(false);
		}
	}
}
