/*
 * Treats a deeplink as a pop-up push when the IsNullOrEmpty extension reports it non-empty and it
 * contains "popup=true" anywhere, with a case-sensitive match.
 */
using System;

namespace Meldabex.Droid.Phone.Helpers
{
    public static class PopUpHelper
    {
        public const string POP_UP_PUSH_KEY = "popup=true";

        public static bool IsPopUpPush(string deeplink)
        {
            return !deeplink.IsNullOrEmpty() && deeplink.Contains(POP_UP_PUSH_KEY);
        }
    }
}
