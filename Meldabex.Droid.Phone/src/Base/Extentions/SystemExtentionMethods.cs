/*
 * Small static helpers used across the Android app. They cover string checks and formatting,
 * reading an attribute from an object's type, walking an exception chain into one text, negating
 * an expression tree, and turning a bool into a view visibility. They also convert dp to pixels
 * with the application's display metrics, and switch a WebView to software rendering on a fixed
 * list of devices.
 */
using Acr.UserDialogs;
using Android.Content;
using Android.Runtime;
using Android.Views;
using Android.Widget;
using MvvmCross;
using Newtonsoft.Json;
using Serilog;
using System.Linq.Expressions;
using static Android.Views.ViewGroup;
using System;
using Log = Android.Util.Log;
using AndroidX.Core.Content.Res;
using AndroidX.Core.Content;
using Android.OS;
using Android.Graphics;
using AndroidX.AppCompat.Widget;
using Android.Text;
using Android.Text.Style;
using System.Text;
using Android.App;
using System.Linq;
using Object = System.Object;
using Android.Util;
using System.Reflection;

namespace Meldabex.Droid.Phone.Base.Extentions
{
    public static class SystemExtentionMethods
    {
        /// <summary>
        /// Searches the runtime type's attributes, including inherited ones, and returns the first
        /// one that is a T, or null when there is none.
        /// </summary>
        public static T GetCustomAttributeByType<T>(this object self) where T : class
        {
            var customAttributes = self.GetType().GetCustomAttributes(true);

            if (customAttributes is null || customAttributes.Count() == 0)
                return default(T);

            return customAttributes.FirstOrDefault(x => x is T) as T;
        }

        /// <summary>
        /// Only checks that both '@' and '.' appear somewhere, in any order, so "a.b@c" passes.
        /// </summary>
        public static bool IsMail(this string self)
        {
            return self.Contains("@") && self.Contains(".");
        }

        /// <summary>
        /// Null and empty strings come back unchanged and a single character is just uppercased.
        /// Otherwise the first letter is raised and the rest lowered, so "hELLO" becomes "Hello".
        /// </summary>
        public static string ToFirstUpper(this string self)
        {
            int Length = self?.Length ?? 0;

            if (Length < 1)
            {
                return self;
            }
            if (Length < 2)
            {
                return self.ToUpper();
            }
            else
            {
                return self[0].ToString().ToUpper() + self.Substring(1).ToLower();
            }
        }

        public static bool IsPhone(this string self)
        {
            return Core.Helpers.PhoneNumberHelper.IsValid(self);
        }

        /// <summary>
        /// Appends a space and the rouble sign, so "150" becomes "150 ₽".
        /// </summary>
        public static string Rouble(this string str)
        {
            return string.Format("{0} ₽", str);
        }

        /// <summary>
        /// Walks the InnerException chain from the outermost exception inward and appends each
        /// message with its stack trace, so the root cause ends up last.
        /// </summary>
        public static string BuildAllStackTrace(this Exception exception)
        {
            Exception ex = exception;
            StringBuilder sbAllMessages = new StringBuilder();
            sbAllMessages.AppendLine(string.Format("{0} \n {1} \n ", exception.Message, exception.StackTrace));
            while (ex.InnerException != null)
            {
                ex = ex.InnerException;
                sbAllMessages.AppendLine(string.Format("{0} \n {1} \n ", ex.Message, ex.StackTrace));
            }
            return sbAllMessages.ToString();
        }

        /// <summary>
        /// Reuses the original lambda parameter so the negated body still refers to the same
        /// parameter, keeping the result a valid single-parameter expression tree.
        /// </summary>
        public static Expression<Func<T, bool>> Not<T>(this Expression<Func<T, bool>> one)
        {
            var param = one.Parameters[0];
            var body = Expression.Not(one.Body);
            return Expression.Lambda<Func<T, bool>>(body, param);
        }

        /// <summary>
        /// Null and DateTime give false. The listed numeric types and Boolean give true at once.
        /// Anything else counts as numeric only if Double.Parse accepts it or its ToString text, so
        /// a byte 5 becomes "5" and returns true.
        /// </summary>
        public static bool IsNumeric(this Object Expression)
        {
            if (Expression == null || Expression is DateTime)
                return false;

            if (Expression is Int16 || Expression is Int32 || Expression is Int64 || Expression is Decimal || Expression is Single || Expression is Double || Expression is Boolean)
                return true;

            try
            {
                if (Expression is string)
                    Double.Parse(Expression as string);
                else
                    Double.Parse(Expression.ToString());
                return true;
            }
            catch
            {
                // Not numeric
            }

            return false;
        }

        /// <summary>
        /// True always maps to Visible. False maps to Gone, which frees the layout space, or to
        /// Invisible when useInvisible is set, which keeps the space.
        /// </summary>
        public static ViewStates ToVisibility(this bool visible, bool useInvisible = false)
        {
            if (useInvisible)
            {
                if (!visible)
                    return ViewStates.Invisible;

                return ViewStates.Visible;
            }
            else
            {
                if (!visible)
                    return ViewStates.Gone;

                return ViewStates.Visible;
            }
        }


        public static ViewStates ToInvertedVisibility(this bool visible, bool useInvisible = false)
        {
            return (!visible).ToVisibility(useInvisible);
        }

        /// <summary>
        /// Scales by the application's display density and truncates. For example, 10 dp at density
        /// 2.625 is 26.25, which becomes 26 px.
        /// </summary>
        public static int DpToPx(this float dp)
        {
            return (int)TypedValue.ApplyDimension(ComplexUnitType.Dip, dp, Application.Context.Resources.DisplayMetrics);
        }

        public static int DpToPx(this int dp)
        {
            return (int)TypedValue.ApplyDimension(ComplexUnitType.Dip, dp, Application.Context.Resources.DisplayMetrics);
        }

        /// <summary>
        /// Build.Device or Build.Product codes that ApplyFix compares exactly and case-sensitively.
        /// </summary>
        static readonly string[] problematicDevices = new[]{
         "starqltesq","star2qltesq","starqlteue","star2qlteue","dipper",
         "sagit","ASUS_Z01R_1","polaris","le_s2_ww","hero2lte","land",
         "santoni","le_x2","markw","hllte","ASUS_T00G",
         "BV8000Pro","markw","ZE500KL","ASUS_Z00E_2",
         "hwH60","tulip","j4lte","HWCRO-L6737M","grandprimevelte","whyred",
         "a3lte"
    };

        /// <summary>
        /// On a matching device the WebView is switched to a software layer. On every other device
        /// the WebView is left unchanged.
        /// </summary>
        public static void ApplyFix(this Android.Webkit.WebView webView)
        {
            string product = Android.OS.Build.Product;
            string device = Android.OS.Build.Device;
            if (problematicDevices.Contains(device) || problematicDevices.Contains(product))
            {
                webView.SetLayerType(LayerType.Software, null);
            }
        }
    }
}
