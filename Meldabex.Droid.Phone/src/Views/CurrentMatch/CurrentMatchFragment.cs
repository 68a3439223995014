/*
 * A screen for the current match that has its own close button, which runs the view model's
 * CloseCommand.
 */
using System;
using Android.OS;
using Android.Views;
using Meldabex.Core.ViewModels.CurrentMatch;
using Meldabex.Droid.Phone.Views._base;

namespace Meldabex.Droid.Phone.Views.CurrentMatch;

public class CurrentMatchFragment : MeldabexCommonFragment<CurrentMatchViewModel>
{
    public CurrentMatchFragment() : base(Resource.Layout.fragment_current_match)
    {
        // The base fragment's status bar setup is turned off for this screen.
        SetupStatusBar = false;
    }

    public override void OnViewCreated(View view, Bundle savedInstanceState)
    {
        base.OnViewCreated(view, savedInstanceState);

        view.FindViewById(Resource.Id.CloseButton).Click += CloseButtonClick;
    }


    private void CloseButtonClick(object sender, EventArgs e)
    {
        // Does nothing if the view model or its command is null.
        ViewModel?.CloseCommand?.Execute();
    }
}
