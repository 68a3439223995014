/*
 * Base MvvmCross fragment that inflates a layout by resource id with bindings, hooks a toolbar
 * from that layout into the activity's support action bar, and keeps its view model across
 * recreation. OnSaveInstanceState stores the presenter's id for the view model and the view
 * model's save bundle as JSON. OnCreate reads both back and tries the presenter's live view model
 * first, then the MvvmCross loader, then a default locator. OnCreate has to set the binding
 * context and ViewModel before CreateView inflates the layout. Toolbar setup runs both in
 * OnViewCreated and again in OnResume.
 */
using Acr.UserDialogs;
using Android.Content;
using Android.Graphics;
using Android.Media;
using Android.OS;
using Android.Runtime;
using Android.Views;
using Android.Views.InputMethods;
using Android.Widget;
using AndroidX.AppCompat.Widget;
using AndroidX.Core.Content;
using AndroidX.Core.Content.Res;
using MvvmCross.Binding.BindingContext;
using MvvmCross.Navigation.EventArguments;
using MvvmCross.Platforms.Android.Binding.BindingContext;
using MvvmCross.Platforms.Android.Binding.Views;
using MvvmCross.Platforms.Android.Views;
using MvvmCross.Platforms.Android.Views.Fragments;
using MvvmCross.ViewModels;
using Newtonsoft.Json;
using Serilog;
using System;
using System.Collections.Generic;
using Meldabex.Core.Helpers;
using Meldabex.Core.ViewModels;
using Meldabex.Droid.Phone.Base.Controls;
using Meldabex.Droid.Phone.Base.Extentions;
using Meldabex.Droid.Phone.Presenter;
using Application = Android.App.Application;
using Log = Android.Util.Log;
using Object = System.Object;

namespace Meldabex.Droid.Phone.Base.Fragments
{
    public class CommonFragment<TViewModel> : MvxFragment<TViewModel>, View.IOnClickListener where TViewModel : class, IMvxViewModel
    {
        /// <summary>
        /// VM_ID is a fixed key. BUNDLE_ID is prefixed with the fragment's full type name, so each
        /// fragment type saves its bundle under its own key.
        /// </summary>
        private const string VM_ID = "VM_ID";
        private const string BUNDLE_ID = "BUNDLE_ID";

        /// <summary>
        /// Set only by the int constructor; the parameterless constructor leaves it at 0.
        /// </summary>
        public int LayoutId { get; private set; }

        public string Title { get; set; }

        /// <summary>
        /// When false, neither OnViewCreated nor OnResume touches the activity's action bar.
        /// </summary>
        public bool SetupToolbar { get; set; } = true;

        protected CommonFragment()
        {
        }

        protected CommonFragment(int layoutId) => LayoutId = layoutId;

        protected AndroidX.AppCompat.Widget.Toolbar toolbar;

        /// <summary>
        /// Does nothing unless the host is an AppCompatActivity. It then shows the bar and turns
        /// off the bar's own title display.
        /// </summary>
        protected void SetSupportActionBar(AndroidX.AppCompat.Widget.Toolbar toolbar)
        {
            var activity = Activity as AndroidX.AppCompat.App.AppCompatActivity;

            if (activity == null)
                return;

            activity.SetSupportActionBar(toolbar);

            activity.SupportActionBar?.Show();

            activity.SupportActionBar?.SetDisplayShowTitleEnabled(false);
        }

        protected void SetDisplayHomeAsUpEnabled(bool enabled)
        {
            var activity = Activity as AndroidX.AppCompat.App.AppCompatActivity;

            if (activity == null)
                return;

            activity.SupportActionBar?.SetDisplayHomeAsUpEnabled(enabled);
        }

        protected void SetHomeButtonEnabled(bool enabled)
        {
            var activity = Activity as AndroidX.AppCompat.App.AppCompatActivity;

            if (activity == null)
                return;

            activity.SupportActionBar?.SetHomeButtonEnabled(enabled);
        }

        /// <summary>
        /// Uses the backflag drawable when the presenter's CanPop returns false, otherwise the back
        /// drawable. It is virtual so subclasses can choose other indicators.
        /// </summary>
        protected virtual void SetHomeIndicator()
        {
            var activity = Activity as AndroidX.AppCompat.App.AppCompatActivity;

            if (activity == null)
                return;

            if (activity.SupportActionBar == null)
                return;

            if (!MvvmCross.Mvx.IoCProvider.Resolve<ICustomPresenter>().CanPop())
                activity.SupportActionBar.SetHomeAsUpIndicator(Resource.Drawable.backflag);
            else
                activity.SupportActionBar.SetHomeAsUpIndicator(Resource.Drawable.back);
        }

        /// <summary>
        /// Used when the layout has no toolbar, so the activity's bar is hidden rather than left as
        /// it was.
        /// </summary>
        protected void HideSupportActionBar()
        {
            var activity = Activity as AndroidX.AppCompat.App.AppCompatActivity;

            if (activity == null)
                return;

            if (activity.SupportActionBar == null)
                return;

            activity.SupportActionBar.Hide();
        }

        /// <summary>
        /// Last-resort creation through a new default locator, with the bundle passed both as
        /// parameters and as saved state. It only logs whether a view model came back.
        /// </summary>
        protected IMvxViewModel CreateAndActivateViewModel(Type type, MvxBundle savedState)
        {
            var vm = new MvvmCross.ViewModels.MvxDefaultViewModelLocator().Load<MvxBundle>(type, savedState, savedState, null, null);

            Log.Error(Application.Context.PackageName + ":" + this.GetType().FullName, $"OnCreate-CreateAndActivateViewModel; viewModel null: {vm == null}");

            return vm;
        }

        /// <summary>
        /// The action bar belongs to the activity, so resuming this fragment reapplies its toolbar
        /// and indicator. View is null-checked here.
        /// </summary>
        public override void OnResume()
        {
            base.OnResume();

            if (SetupToolbar)
            {
                toolbar = View?.FindViewById<AndroidX.AppCompat.Widget.Toolbar>(Resource.Id.toolbar);

                if (toolbar != null)
                {
                    SetSupportActionBar(toolbar);
                    SetDisplayHomeAsUpEnabled(true);
                    SetHomeIndicator();
                }
                else
                    HideSupportActionBar();
            }

            Log.Error(Application.Context.PackageName + ":" + this.GetType().FullName, $"OnResume; ViewModel null: {ViewModel == null}");
        }

        public override void OnCreate(Bundle savedInstanceState)
        {
            // Rebuilding only happens while the MainActivity is active and no ViewModel is
            // assigned yet.
            if ((Activity as MainActivity).IsActive && ViewModel == null)
            {
                Guid viewModelId = Guid.Empty;
                MvxBundle bundle = null;

                // Any failure while reading saved state is swallowed. A bad GUID or bad JSON
                // leaves viewModelId as Guid.Empty and bundle as null.
                try
                {
                    if (savedInstanceState != null)
                    {
                        if (savedInstanceState.ContainsKey(VM_ID))
                        {
                            viewModelId = Guid.Parse(savedInstanceState.GetString(VM_ID));
                            Log.Error(Application.Context.PackageName + ":" + this.GetType().FullName, $"OnCreate; VM_ID: {viewModelId}");
                        }

                        // For a fragment type X.YFragment the key is "X.YFragment.BUNDLE_ID",
                        // which matches the key written in OnSaveInstanceState.
                        var bundleKey = GetType().FullName + "." + BUNDLE_ID;
                        if (savedInstanceState.ContainsKey(bundleKey))
                        {
                            bundle = new MvxBundle(JsonConvert.DeserializeObject<Dictionary<string, string>>(savedInstanceState.GetString(bundleKey)));
                            Log.Error(Application.Context.PackageName + ":" + this.GetType().FullName, $"OnCreate; BUNDLE_ID: " + savedInstanceState.GetString(bundleKey));
                        }
                    }
                }
                catch
                {
                    // Empty
                }

                ICustomPresenter presenter = null;
                IMvxViewModelLoader viewModelLoader = null;

                // A failed resolution leaves the service null, and the null-conditional calls
                // below then skip that source.
                try
                {
                    presenter = MvvmCross.Mvx.IoCProvider.Resolve<ICustomPresenter>();
                }
                catch
                {
                    // Empty
                }

                try
                {
                    viewModelLoader = MvvmCross.Mvx.IoCProvider.Resolve<IMvxViewModelLoader>();
                }
                catch
                {
                    // Empty
                }

                Log.Error(Application.Context.PackageName + ":" + this.GetType().FullName, $"OnCreate; Presenter null: {presenter == null}");

                Log.Error(Application.Context.PackageName + ":" + this.GetType().FullName, $"OnCreate; ViewModelLoader null: {viewModelLoader == null}");

                Log.Error(Application.Context.PackageName + ":" + this.GetType().FullName, $"OnCreate; savedInstanceState: {savedInstanceState}");

                // Each later source is tried only if the one before it produced null. The loader
                // and the locator both build a fresh TViewModel from the restored bundle.
                IMvxViewModel viewModel = presenter?.GetVM(viewModelId);

                if (viewModel == null)
                {
                    viewModel = viewModelLoader?.LoadViewModel(new MvxViewModelRequest(typeof(TViewModel), bundle, null), bundle, null);

                    if (viewModel == null)
                    {
                        viewModel = CreateAndActivateViewModel(typeof(TViewModel), bundle);
                    }
                }

                var finalViewModel = viewModel;

                // The binding context gets the chosen view model before ViewModel is assigned. The
                // cast below throws if a different view model type comes back, while null stays
                // null.
                BindingContext = new MvxAndroidBindingContext(Context, new MvxSimpleLayoutInflaterHolder(LayoutInflater), finalViewModel);

                Log.Error(Application.Context.PackageName + ":" + this.GetType().FullName, $"OnCreate; ViewModel null: {ViewModel == null}; viewModel null: {finalViewModel == null}");

                ViewModel = (TViewModel)finalViewModel;
            }

            Log.Error(Application.Context.PackageName + ":" + this.GetType().FullName, $"OnCreate; ViewModel null: {ViewModel == null}");

            // Called last so the base class runs with ViewModel already assigned.
            base.OnCreate(savedInstanceState);
        }

        public override View OnCreateView(LayoutInflater inflater, Android.Views.ViewGroup container, Bundle savedInstanceState)
        {
            return CreateView(inflater, container, savedInstanceState);
        }

        /// <summary>
        /// Virtual so subclasses can replace inflation. OnCreateView always goes through here.
        /// </summary>
        public virtual View CreateView(LayoutInflater inflater, Android.Views.ViewGroup container, Bundle savedInstanceState)
        {
            Log.Error(Application.Context.PackageName + ":" + this.GetType().FullName, $"OnCreateView; BindingContext null: {BindingContext == null}; ViewModel null: {ViewModel == null}");

            this.EnsureBindingContextIsSet(inflater);

            Log.Error(Application.Context.PackageName + ":" + this.GetType().FullName, $"OnCreateView; BindingContext null: {BindingContext == null} after EnsureBindingContextIsSet; ViewModel null: {ViewModel == null}");

            // Placeholder returned when BindingInflate throws. The exception is passed to
            // BuildAllMessagesAndStackTrace and not rethrown.
            var view = new View(Context);

            try
            {
                // A null root means the layout's root layout params are not resolved against a
                // parent here.
                view = this.BindingInflate(LayoutId, null);
            }
            catch (Exception ex)
            {
                ex.BuildAllMessagesAndStackTrace();
            }

            Log.Error(Application.Context.PackageName + ":" + this.GetType().FullName, $"OnCreateView; LayoutId: {LayoutId}; View null: {view == null}; ViewModel null: {ViewModel == null}");

            return view;
        }

        public override void OnViewCreated(View view, Bundle savedInstanceState)
        {
            // The saved bundle is not forwarded to the base; it receives null.
            base.OnViewCreated(view, null);

            Log.Error(Application.Context.PackageName + ":" + this.GetType().FullName, $"OnViewCreated. View null: {view == null}; ViewModel null: {ViewModel == null}");

            if (SetupToolbar)
            {
                // Unlike OnResume, View is used without a null check here.
                toolbar = View.FindViewById<AndroidX.AppCompat.Widget.Toolbar>(Resource.Id.toolbar);

                if (toolbar != null)
                {
                    SetSupportActionBar(toolbar);
                    SetDisplayHomeAsUpEnabled(true);
                    SetHomeIndicator();
                }
                else
                    HideSupportActionBar();
            }
        }

        /// <summary>
        /// Existing keys are never overwritten, and a Guid.Empty id is not stored at all.
        /// </summary>
        public override void OnSaveInstanceState(Bundle outState)
        {
            if (outState != null && ViewModel != null)
            {
                var viewModelId = MvvmCross.Mvx.IoCProvider.Resolve<ICustomPresenter>().GetID(ViewModel);
                if (viewModelId != Guid.Empty)
                {
                    if (!outState.ContainsKey(VM_ID))
                        outState.PutString(VM_ID, viewModelId.ToString());
                }
            }

            if (outState != null && ViewModel != null)
                if (ViewModel is IBaseViewModel baseVM)
                {
                    var bundleKey = GetType().FullName + "." + BUNDLE_ID;
                    if (!outState.ContainsKey(bundleKey))
                    {
                        // Serialized as JSON of SaveBundle.Data. OnCreate reads it back as a
                        // Dictionary<string, string> to rebuild the MvxBundle.
                        if (baseVM.SaveBundle != null)
                        {
                            string value = JsonConvert.SerializeObject(baseVM.SaveBundle.Data);
                            Log.Error(Application.Context.PackageName + ":" + this.GetType().FullName, $"OnSaveInstanceState; " + value);
                            outState.PutString(bundleKey, value);
                        }
                    }
                }

            // Called after the custom keys are added to outState.
            base.OnSaveInstanceState(outState);
        }

        public override void OnViewStateRestored(Bundle savedInstanceState)
        {
            base.OnViewStateRestored(savedInstanceState);
        }

        /// <summary>
        /// Satisfies View.IOnClickListener without any action, and it is not virtual.
        /// </summary>
        public void OnClick(View v)
        {
        }

        /// <summary>
        /// Builds a fluent binding set typed to this base class and TViewModel.
        /// </summary>
        protected MvxFluentBindingDescriptionSet<CommonFragment<TViewModel>, TViewModel> CreateBindingSet()
        {
            return this.CreateBindingSet<CommonFragment<TViewModel>, TViewModel>();
        }
    }
}
