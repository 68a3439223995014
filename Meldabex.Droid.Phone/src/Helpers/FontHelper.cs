/*
 * Loads typefaces from app assets and caches them by file name. Names containing "Sans" or
 * "FuturaDemi" get .ttf or .otf appended when the extension is missing, checked
 * case-insensitively. The named helpers pass fixed asset file names into the same lookup.
 */
using Android.App;
using Android.Graphics;
using Android.OS;
using Android.Util;
using System;
using System.Collections.Generic;
using System.Globalization;

namespace Meldabex.Droid.Phone.Helpers
{
    public static class FontHelper
    {
        private static string _futura = "FuturaDemi.otf";
        private static string _bold = "PT-Sans-Bold.ttf";
        private static string _italic = "PT-Sans-Italic.ttf";
        private static string _regular = "PT-Sans.ttf";
        private static string _italicBold = "PT-Sans-Italic.ttf";
        /// <summary>
        /// Keys are the names after the extension is appended, so "PT-Sans-Bold" and
        /// "PT-Sans-Bold.ttf" share one entry.
        /// </summary>
        private static Dictionary<string, Typeface> _cache = new Dictionary<string, Typeface>();

        public static Typeface GetTypeface(string fontName)
        {
            try
            {
                // The "Sans" check runs first, so a name containing both words only ever gets
                // .ttf.
                if (fontName.Contains("Sans") && !fontName.EndsWith(".ttf", true, CultureInfo.InvariantCulture))
                {
                    fontName += ".ttf";
                }
                else if (fontName.Contains("FuturaDemi") && !fontName.EndsWith(".otf", true, CultureInfo.InvariantCulture))
                {
                    fontName += ".otf";
                }

                if (!_cache.ContainsKey(fontName))
                {
                    // Re-checking inside the lock keeps two callers from both creating the same
                    // typeface.
                    lock (_cache)
                    {
                        if (!_cache.ContainsKey(fontName))
                            _cache[fontName] = Typeface.CreateFromAsset(Android.App.Application.Context.Assets, fontName);
                    }
                }

                return _cache[fontName];
            }
            catch (Exception e)
            {
                // A failed load is logged and Typeface.Default is returned without being cached,
                // so later calls try the asset again. A null name also lands here.
                Log.Error("FontHelper error", e.ToString());
                return Typeface.Default;
            }
        }

        public static Typeface Futura()
        {
            return GetTypeface(_futura);
        }

        public static Typeface Italic()
        {
            return GetTypeface(_italic);
        }

        public static Typeface ItalicBold()
        {
            return GetTypeface(_italicBold);
        }

        public static Typeface Bold()
        {
            return GetTypeface(_bold);
        }

        public static Typeface Regular()
        {
            return GetTypeface(_regular);
        }
    }
}
