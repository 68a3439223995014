/*
 * Shows the contacts screen. One button opens an external link in the browser through the MAUI
 * Browser helper, and a label shows the installed app's version.
 */
using Android.App;
using Android.Content;
using Android.Content.PM;
using Android.OS;
using Android.Text;
using Android.Text.Style;
using Android.Views;
using Android.Widget;
using Meldabex.Core.Resources.Global;
using Meldabex.Core.ViewModels.Contacts;
using Meldabex.Droid.Phone.Enums;
using Meldabex.Droid.Phone.Views._base;
using URI=System.Uri;
using Browser = Microsoft.Maui.ApplicationModel.Browser;

namespace Meldabex.Droid.Phone.Views.Contacts;

public class ContactsFragment : MeldabexCommonFragment<ContactsViewModel>
{
    public ContactsFragment() :
        base(Resource.Layout.fragment_contacts)
    {
        StatusBarType = StatusBarType.White;
    }

    public override void OnViewCreated(View view, Bundle savedInstanceState)
    {
        base.OnViewCreated(view, savedInstanceState);

        // The handler is async, so the click returns before the browser opens.
        view.FindViewById<LinearLayout>(Resource.Id.messenger_button).Click += async delegate
        {
            await Browser.OpenAsync("https://developer.example?utm_source=zenitapp");
        };

        var label = view.FindViewById<TextView>(Resource.Id.text_version);
        // This reads as the resource label, then the version name and code joined by an
        // underscore. For example, name 2.1 and code 45 give "2.1_45" after the label.
        label.Text = $"{GlobalResources.Version} {GetVersionName()}_{GetVersionCode()}";
    }

    /// <summary>
    /// Each helper queries the package manager for this app's own package info on every call.
    /// </summary>
    private static string GetVersionName()
    {
        var context = Application.Context;
        return context.PackageManager
            .GetPackageInfo(context.PackageName, 0)
            .VersionName;
    }

    private static string GetVersionCode()
    {
        var context = Application.Context;
        return context.PackageManager
            .GetPackageInfo(context.PackageName, 0)
            .VersionCode.ToString();
    }
}
