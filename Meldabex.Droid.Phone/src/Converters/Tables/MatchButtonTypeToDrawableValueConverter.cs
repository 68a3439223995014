/*
 * Loads the drawable for a match button type. It chooses a resource id by enum case, then loads it
 * through the current top activity's resources and theme so that theme attributes in the drawable
 * resolve against that activity.
 */
using System;
using System.Globalization;
using Android.Graphics.Drawables;
using AndroidX.Core.Content.Resources;
using MvvmCross;
using MvvmCross.Converters;
using MvvmCross.Platforms.Android;
using Meldabex.API.Models;

namespace Meldabex.Droid.Phone.Converters.Tables
{
    public class MatchButtonTypeToDrawableValueConverter : MvxValueConverter<MatchButtonType, Drawable>
    {
        protected override Drawable Convert(MatchButtonType value, Type targetType, object parameter, CultureInfo culture)
        {
            // Starts at -1 and keeps that value for any MatchButtonType that has no case below.
            var resource = -1;
            switch (value)
            {
                case MatchButtonType.Ticket:
                    resource = 2131165589;
                    break;
                case MatchButtonType.Online:
                    resource = 2131165472;
                    break;
                case MatchButtonType.Video:
                    resource = 2131165561;
                    break;
                case MatchButtonType.LineUp:
                    resource = 2131165468;
                    break;
                case MatchButtonType.MatchReview:
                    resource = 2131165518;
                    break;
                case MatchButtonType.Match:
                    resource = 2131165525;
                    break;
                case MatchButtonType.Clip:
                    resource = 2131165532;
                    break;
                case MatchButtonType.TeamResult:
                    resource = 2131165535;
                    break;
            }

            // Resolved from the IoC container on each call. A top activity must exist when the
            // binding converts, because its Resources and Theme are used directly.
            var activity = Mvx.IoCProvider.Resolve<IMvxAndroidCurrentTopActivity>().Activity;

            return ResourcesCompat.GetDrawable(activity.Resources, resource, activity.Theme);
        }
    }
}
