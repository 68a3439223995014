/*
 * Maps an info-button type from a match's info page to the Android drawable id of its icon, for
 * use in MvvmCross bindings. The converter keeps no state, and Convert is its only override.
 */
using Android.Graphics;
using MvvmCross.Converters;
using System;
using Android.Views;
using Meldabex.Core.Models;
using Meldabex.Core.ViewModels.Matches.Match.Pages.Info.Items;

namespace Meldabex.Droid.Phone.Converters
{
    public class InfoButtonTypeValueConverter : MvxValueConverter<InfoButtonType, int>
    {
        /// <summary>
        /// Four listed types get a real drawable id and any other value falls through to the
        /// default branch. A binding target therefore has to handle a result that is not a resource
        /// id.
        /// </summary>
        protected override int Convert(InfoButtonType value, Type targetType, object parameter, System.Globalization.CultureInfo culture)
        {
            switch (value)
            {
                case InfoButtonType.ChatBot:
                    return Resource.Drawable.ic_chatbot;
                case InfoButtonType.Ticket:
                    return Resource.Drawable.ic_ticket;
                case InfoButtonType.MeldabexTv:
                    return Resource.Drawable.ic_meldabex_tv;
                case InfoButtonType.Stream:
                    // Stream shares the assists icon used for best players.
                    return Resource.Drawable.ic_bp_gp;
                default:
                    // Unlisted types give -1, which is not a drawable id.
                    return -1;
            }
        }
    }
}
