/*
 * Chooses the text color for a match event: white for card and penalty events when the Meldabex
 * flag is set, and black in every other case.
 */
using Android.Graphics;
using Meldabex.API.Models;

namespace Meldabex.Droid.Phone.Helpers;

public static class EventTextColorHelper
{
    public static Color GetTextColor(bool isMeldabex, EventType eventType)
    {
        if (isMeldabex)
        {
            switch (eventType)
            {
                case EventType.Yellow:
                case EventType.Red:
                case EventType.SecondYellow:
                case EventType.OtherPenalty:
                // The or pattern folds the four penalty kinds into one label, and this label
                // shares its return with the three case labels above it.
                case EventType.PenaltyScored
                    or EventType.PenaltyFailed
                    or EventType.PenaltyShootBefore
                    or EventType.PenaltyShootOut:

                    return Color.White;
            }
        }

        return Color.Black;
    }
}
