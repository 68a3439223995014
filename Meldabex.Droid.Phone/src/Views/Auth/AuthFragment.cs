/*
 * Shows the sign-in and sign-up forms in an overlay that slides over a welcome text, with a
 * two-page pager holding the forms. State and Authorized are bound to the view model. State
 * changes, whether from the binding, a swipe, a tap outside the form or the back key, drive the
 * show and hide animations. A change in Authorized saves the entered login through the Play
 * services Credentials API, and opening the overlay on sign-in asks that API for a saved login to
 * fill the form.
 */
using System;
using Android.Gms.Auth.Api.Credentials;
using Android.Gms.Common.Apis;
using Android.OS;
using Android.Views;
using Android.Views.Animations;
using Android.Widget;
using AndroidX.ViewPager.Widget;
using Google.Android.Material.Tabs;
using MvvmCross.Binding.BindingContext;
using MvvmCross.Platforms.Android.Binding.Views;
using Meldabex.Core.Resources.Auth;
using Meldabex.Core.ViewModels.Auth;
using Meldabex.Core.ViewModels.Auth.Models;
using Meldabex.Droid.Phone.Base.Controls.BindableViewPager;
using Meldabex.Droid.Phone.Base.Listeners;
using Meldabex.Droid.Phone.Enums;
using Meldabex.Droid.Phone.Presenter;
using Meldabex.Droid.Phone.Views._base;
using Android.App;
using Android.Content;
using Android.Gms.Auth.Api.SignIn;
using Android.Gms.Common;
using Android.Gms.Tasks;
using Task = Android.Gms.Tasks.Task;

namespace Meldabex.Droid.Phone.Views.Auth
{
    public class AuthFragment : MeldabexCommonFragment<AuthViewModel>, IBackHandler
    {
        private TextView _welcomeTextView;
        private LinearLayout _authOverlay;
        private View _spaceView;

        /// <summary>
        /// True from OnViewCreated until OnDestroyView. HandleStateChanged does nothing outside
        /// that window, so state changes never touch views that are missing or destroyed.
        /// </summary>
        private bool _inited;
        AuthState _state;
        bool _authorized;

        const string CredentialName = "FC Meldabex";
        /// <summary>
        /// Completion callback for saving a credential. Success needs no action, while a resolvable
        /// failure launches the system resolution flow with request code ScSave, and its result
        /// comes back to the activity.
        /// </summary>
        private class SavedCredentialCompleteListener : Java.Lang.Object, IOnCompleteListener
        {
            private readonly Activity _activity;

            public SavedCredentialCompleteListener(Activity activity)
            {
                _activity = activity;
            }

            public void OnComplete(Task task)
            {
                if (task.IsSuccessful)
                {
                    return;
                }

                if (task.Exception is ResolvableApiException rae)
                {
                    try
                    {
                        rae.StartResolutionForResult(_activity, ScSave);
                    }
                    catch (IntentSender.SendIntentException)
                    {
                    }
                }
            }
        }
        
        /// <summary>
        /// Completion callback for a credential request. On success the retrieved credential goes
        /// to the callback. A resolvable failure, such as several saved accounts to choose from,
        /// starts the resolution flow with RcSave instead.
        /// </summary>
        private class RetrievedCredentialCompleteListener : Java.Lang.Object, IOnCompleteListener
        {
            private readonly Activity _activity;
            private readonly Action<Credential> _onCredentialRetrieved;

            public RetrievedCredentialCompleteListener(
                Activity activity,
                Action<Credential> onCredentialRetrieved)
            {
                _activity = activity;
                _onCredentialRetrieved = onCredentialRetrieved;
            }

            public void OnComplete(Task task)
            {
                if (task.IsSuccessful)
                {
                    var credentialsResponse = task.Result as CredentialRequestResponse;
                    _onCredentialRetrieved?.Invoke(credentialsResponse.Credential);
                    return;
                }

                if (!(task.Exception is ResolvableApiException rae)) return;
                try
                {
                    rae.StartResolutionForResult(_activity, RcSave);
                }
                catch (IntentSender.SendIntentException)
                {
                    // ignored
                }
            }
        }


        public AuthFragment() : base(Resource.Layout.fragment_auth_layout)
        {
            MenuDrawerAvailable = false;
        }

        public AuthState State
        {
            get => _state;
            // The field is set before HandleStateChanged, which reads _state. The view model is
            // written only when it differs, so a value arriving from the binding is not pushed
            // straight back and no update loop starts.
            set
            {
                if (_state != value)
                {
                    _state = value;
                    HandleStateChanged();
                    if(ViewModel.State != value)
                        ViewModel.State = value;
                }
            }
        }

        /// <summary>
        /// Request codes for the two resolution flows, RcSave for retrieving and ScSave for saving,
        /// so the activity result can tell them apart.
        /// </summary>
        public const int RcSave = 1337;
        public const int ScSave = 2337;

        public bool Authorized
        {
            get => _authorized;
            // Runs on every change of the bound value, in either direction, and saves whatever the
            // login form's identifier and password hold at that moment.
            set
            {
                if (_authorized != value)
                {
                    _authorized = value;
                    SaveCredential(ViewModel.LoginVm.Identifier.Text, ViewModel.LoginVm.Password.Text);
                }
            }
        }

        public override void OnViewCreated(View view, Bundle savedInstanceState)
        {
            base.OnViewCreated(view, savedInstanceState);

            var tabLayout = view.FindViewById<TabLayout>(Resource.Id.tablayout);
            var viewPager = view.FindViewById<ViewPager>(Resource.Id.pPager);

            tabLayout.SetupWithViewPager(viewPager);

            // Both pages share one view model: page 0 gets the sign-in title and login layout, and
            // page 1 gets the sign-up title and registration layout.
            var adapter = new MvxSingleViewModelPagerAdapter(Context, BindingContext, ChildFragmentManager, 2)
            {
                GetTitleFunc = (pos) => pos == 0 ? AuthResources.SignIn : AuthResources.SignUp,
                TemplateSelector = (position, viewModel) => position == 0 ? Resource.Layout.item_login_layout : Resource.Layout.item_registration_layout
            };
            
            // Swiping maps page 0 to SignIn and any other page to SignUp, feeding the same State
            // setter as the binding.
            viewPager.AddOnPageChangeListener(new OnPageChangeListener(obj => State = obj == 0 ? AuthState.SignIn : AuthState.SignUp));
            viewPager.Adapter = adapter;

            _welcomeTextView = View.FindViewById<TextView>(Resource.Id.auth_welcome);
            _authOverlay = View.FindViewById<LinearLayout>(Resource.Id.auth_overlay);
            _spaceView = View.FindViewById(Resource.Id.space);
            _spaceView.Click += OnSpaceViewClick;
            
            // Set before the binding is applied, so an initial State coming from the view model
            // already finds the views and runs its transition.
            _inited = true;

            var set = this.CreateBindingSet<AuthFragment, AuthViewModel>();
            
            set.Bind(this).For(m => m.State).To(vm => vm.State);
            set.Bind(this).For(m => m.Authorized).To(vm => vm.Authorized);
            
            set.Apply();

        }

        public override void OnDestroyView()
        {
            // Detaches the handler and clears _inited, so State changes before the next
            // OnViewCreated leave the views alone.
            _spaceView.Click -= OnSpaceViewClick;
            _inited = false;
            base.OnDestroyView();
        }
        
        private void OnSpaceViewClick(object sender, EventArgs e)
        {
            // Tapping the area outside the form collapses the overlay; the space view is clickable
            // only while the overlay is open.
            State = AuthState.Hide;
        }

        private void HandleStateChanged()
        {
            if (!_inited)
                return;

            // Going from Hide to SignIn animates the overlay in and queries saved credentials. If
            // the overlay is already open, for example after swiping back from the sign-up page,
            // nothing happens and no credential request is made.
            if (_state == AuthState.SignIn)
            {
                if (_authOverlay.Visibility == ViewStates.Visible)
                {
                    return;
                }
                
                CheckCredentials();
                
                _spaceView.Clickable = true;
                
                var hideAnimation = AnimationUtils.LoadAnimation(this.Context, Resource.Animation.fade_out_content);
                // The visibility changes sit in animation listeners, so the welcome text
                // disappears only after it has faded out and the overlay is visible from the first
                // frame of its slide.
                hideAnimation.SetAnimationListener(new AnimationListener()
                {
                    OnAnimationEnded = obj => { _welcomeTextView.Visibility = ViewStates.Gone; }
                });
                _welcomeTextView.StartAnimation(hideAnimation);
                
                var showAuthAnimation = AnimationUtils.LoadAnimation(this.Context, Resource.Animation.slide_up_short);
                showAuthAnimation.SetAnimationListener(new AnimationListener()
                {
                    OnAnimationStarted = obj => { _authOverlay.Visibility = ViewStates.Visible; }
                });
                _authOverlay.StartAnimation(showAuthAnimation);
            }
            else if (_state == AuthState.Hide)
            {
                // Reverse of the sign-in transition: the welcome text becomes visible as it fades
                // in, and the overlay is removed once it has slid down.
                _spaceView.Clickable = false;
                
                var showAnimation = AnimationUtils.LoadAnimation(this.Context, Resource.Animation.fade_in_content);
                showAnimation.SetAnimationListener(new AnimationListener()
                {
                    OnAnimationStarted = obj => { _welcomeTextView.Visibility = ViewStates.Visible; }
                });
                _welcomeTextView.StartAnimation(showAnimation);

                var hideAnimation = AnimationUtils.LoadAnimation(this.Context, Resource.Animation.slide_down_middle);
                hideAnimation.SetAnimationListener(new AnimationListener()
                {
                    OnAnimationEnded = obj => { _authOverlay.Visibility = ViewStates.Gone; }
                });
                _authOverlay.StartAnimation(hideAnimation);
            }
            else
            {
                // Any other state, such as SignUp: from Hide the overlay appears at once, with no
                // animation and no credential check, and with the overlay already open nothing
                // changes.
                if (_authOverlay.Visibility == ViewStates.Visible)
                {
                    return;
                }

                _spaceView.Clickable = true;

                _authOverlay.Visibility = ViewStates.Visible;
                _welcomeTextView.Visibility = ViewStates.Gone;
            }
        }

        void SaveCredential(string identifier, string password)
        {
            // The identifier becomes the credential id and the password is attached;
            // SavedCredentialCompleteListener handles the outcome.
            var credential = new Credential.Builder(identifier)
                .SetPassword(password)
                .Build();
            
            var credentialsClient = Credentials.GetClient(Activity);
            
            var saveTask = credentialsClient.Save(credential).AddOnCompleteListener(new SavedCredentialCompleteListener(Activity));
        }
        
        private void CheckCredentials()
        {
            // Asks only for password credentials; a retrieved one overwrites both login fields of
            // the view model.
            var credentialRequest = new CredentialRequest.Builder()
                .SetPasswordLoginSupported(true)
                .Build();

            Credentials.GetClient(Activity).Request(credentialRequest).AddOnCompleteListener(
                new RetrievedCredentialCompleteListener(Activity, credential =>
                {
                    ViewModel.LoginVm.Identifier.Text = credential.Id;
                    ViewModel.LoginVm.Password.Text = credential.Password;
                }));
        }

        public bool BackPressed()
        {
            // Back closes an open overlay and reports the press as handled. When the overlay is
            // already hidden it returns false, so normal back handling proceeds.
            if(State != AuthState.Hide)
            {
                State = AuthState.Hide;
                return true;
            }

            return false;
        }
    }
}
