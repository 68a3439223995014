/*
 * Decides when to ask the user whether they like the app and, on a yes, opens the app's store
 * page. Each construction bumps a shared start counter through StartCount and arms a one-shot
 * flag. RequestReviewIfNeeded prompts only while that flag is set, the counter is a multiple of
 * three, and the review service reports its info as active.
 */
using System;
using Android.App;
using Android.Content;
using Android.Net;
using System.Threading.Tasks;
using Android.OS;
using Acr.UserDialogs;
using MvvmCross;
using Meldabex.API.Services;
using Meldabex.Core;
using Meldabex.Core.Resources.Global;
using Meldabex.Core.Services;

namespace Meldabex.Droid.Phone.Services.Implementation
{
    public class AppReviewService : IAppReviewService
    {
        bool timeForReview;

        IUserDialogs _userDialogs;
        /// <summary>
        /// Both dependencies are resolved from the IoC container on first use and then kept in the
        /// backing fields.
        /// </summary>
        protected IUserDialogs UserDialogs => _userDialogs ?? (_userDialogs = Mvx.IoCProvider.Resolve<IUserDialogs>());

        IReviewService _reviewService;
        protected IReviewService ReviewService => _reviewService ?? (_reviewService = Mvx.IoCProvider.Resolve<IReviewService>());

        public AppReviewService()
        {
            StartCount();
        }

        void RateApp()
        {
            // Any failure while tracking the event or starting the activity, for instance when no
            // app handles the intent, is swallowed, so the dialog callback never throws.
            try
            {
                Mvx.IoCProvider.Resolve<IYandexMetricaService>().TrackEvent("view_stars_screen");
                Intent rateIntent = new Intent(Intent.ActionView, Android.Net.Uri.Parse("market://details?id=ru.garlevan.android"));
                rateIntent.AddFlags(ActivityFlags.NewTask);
                Application.Context.StartActivity(rateIntent);
            }
            catch (Exception)
            {
            }
        }

        public async Task RequestReviewIfNeeded()
        {
            // A counter of 3, 6 or 9 lets the prompt through, but 4 or 5 does not. The flag is
            // cleared before the await, so it stays cleared even when info.Active turns out false,
            // and later calls do nothing until StartCount runs again.
            if (timeForReview && AppSettings.StartCounter % 3 == 0)
            {
                timeForReview = false;
                var info = await ReviewService.GetReviewInfo();

                if (!info.Active)
                    return;

                UserDialogs.Confirm(new ConfirmConfig
                {
                    Message = GlobalResources.DoYouLike,
                    OkText = GlobalResources.DoYouLikeYes,
                    CancelText = GlobalResources.DoYouLikeNo,
                    OnAction = (confirm) =>
                    {
                        if (confirm) RateApp();
                    }
                });
            }
        }

        public void StartCount()
        {
            timeForReview = true;
            AppSettings.StartCounter++;
        }
    }
}
