/*
 * Declares two presenter contracts. IBackHandler answers a back press with a bool.
 * ICustomPresenter checks whether it can pop, moves back, and maps view models to Guid ids and
 * back.
 */
using System;
using AndroidX.Fragment.App;
using MvvmCross.DroidX.RecyclerView;
using MvvmCross.Navigation.EventArguments;
using MvvmCross.Platforms.Android.Core;
using MvvmCross.Platforms.Android.Presenters;
using MvvmCross.ViewModels;

namespace Meldabex.Droid.Phone.Presenter {
    public interface IBackHandler {
        bool BackPressed();
    }

    public interface ICustomPresenter {
        bool CanPop();

        void MoveBack();
        Guid GetID(IMvxViewModel vm);
        IMvxViewModel GetVM(Guid id);
    }

}
