/*
 * Presents MvvmCross view models as fragments inside one container of the current activity. It
 * keeps its own ordered stack of view models and does not use the fragment back stack.
 * Show(request) maps a view model type to a fragment type by stripped name, then reuses a cached
 * fragment or creates one, and the NavigationType decides how the stack changes. Every stack entry
 * gets a Guid key that also serves as the fragment tag, so fragments are looked up by tag instead
 * of being held. Stack steps share one pending transaction in _transaction: ClearAll leaves it
 * open for the add that follows, and Commit sends it and resets it to null.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using System.Threading.Tasks;
using Acr.UserDialogs;
using AndroidX.Fragment.App;
using MvvmCross;
using MvvmCross.Base;
using MvvmCross.IoC;
using MvvmCross.Navigation;
using MvvmCross.Navigation.EventArguments;
using MvvmCross.Platforms.Android;
using MvvmCross.Platforms.Android.Presenters;
using MvvmCross.Platforms.Android.Views;
using MvvmCross.Platforms.Android.Views.Fragments;
using MvvmCross.ViewModels;
using Meldabex.Core.Models;
using Meldabex.Core.ViewModels;
using Meldabex.Droid.Phone.Base.Interfaces;
using Meldabex.Droid.Phone.Helpers;
using Meldabex.Droid.Phone.Presenter;

namespace Meldabex.Droid.Phone.Presenter
{
    /// <summary>
    /// Класс безопасного переключения фрагментов
    /// </summary>
    public class CustomAndroidFragmentPresenter : MvxAndroidViewPresenter, ICustomPresenter
    {
        #region Приватные поля и свойства

        /// <summary>
        /// Коллекция типов фрагментов, загруженных из ассемблиба где находится класс
        /// </summary>
        protected Dictionary<string, Type> _fragmentLookup;

        /// <summary>
        /// Ид контейнера для фрагментов
        /// </summary>
        protected int _frameLayoutId;

        /// <summary>
        /// Фрагметы которые сейчас в кэше
        /// </summary>
        protected List<ViewModelBundleCathe> cache;

        /// <summary>
        /// Time of the last back press that did not exit; MoveBack exits when the next press comes
        /// less than three seconds later.
        /// </summary>
        protected Java.Util.Date _lastBackClick = new Java.Util.Date();

        /// <summary>
        /// Транзакция фрагментов
        /// </summary>
        protected FragmentTransaction _transaction;

        /// <summary>
        /// Тип корневой вьюмодели
        /// </summary>
        protected Type _rootTypeVM;

        /// <summary>
        /// Ключ презентуемого фрагмента
        /// </summary>
        private string presentedFragmentKey;



        /// <summary>
        /// показывать окна в качестве AlertDialog
        /// </summary>
        public bool PresentModalOverCurrent { get; set; }

        #endregion

        #region Публичные свойства

        /// <summary>
        /// Коллекция, хранящая брошенные на стэк вьюхи
        /// </summary>
        /// <value>The navigation stack.</value>
        public List<IMvxViewModel> NavigationStack
        {
            // View models in stack order, bottom entry first and the presented one last; a new
            // list is built on each read.
            get { return cache?.Select(t => t.ViewModel).ToList(); }

        }

        #endregion

        #region Цпрпрпрп

        /// <summary>
        /// Конструктор
        /// </summary>
        /// <param name="contentFrameId"></param>
        public CustomAndroidFragmentPresenter(int contentFrameId, Type rootVMType, IEnumerable<Assembly> viewAssemblies) : base(viewAssemblies)
        {
            _rootTypeVM = rootVMType;
            // Collects the concrete MvxFragment and MvxDialogFragment types from the assembly of
            // the runtime presenter class, so a subclass's own assembly is the one scanned. Each
            // type is keyed by its stripped name, e.g. ScoreFragment becomes Score. ToDictionary
            // throws if two types strip to the same name.
            this._fragmentLookup = base.GetType().Assembly.ExceptionSafeGetTypes().Where(
                    type => !type.IsAbstract && !type.IsInterface &&
                    (typeof(MvxFragment).IsAssignableFrom(type) || typeof(MvxDialogFragment).IsAssignableFrom(type)) &&
                     (type.Name.EndsWith("Fragment") || type.Name.EndsWith("DialogFragment")))
                    .ToDictionary(t => GetStrippedName(t), t => t);
            this._frameLayoutId = contentFrameId;
            cache = new List<ViewModelBundleCathe>();
        }


        #endregion


        #region Свойства

        /// <summary>
        /// Главный фрагмент
        /// </summary>
        public MvxFragment PresentedFragment
        {
            get
            {
                // Only the tag is stored, so the fragment is looked up again on each read. The
                // result is null when there is no fragment manager, when no fragment carries the
                // tag, or when the fragment found is not an MvxFragment.
                if (FragmentManager == null || presentedFragmentKey.IsNullOrEmtpy())
                    return null;
                return FragmentManager.FindFragmentByTag(presentedFragmentKey) as MvxFragment;
            }
            // Setting null, or a fragment without a tag, clears the key.
            protected set { presentedFragmentKey = (value as Fragment)?.Tag; }
        }

        /// <summary>
        /// Диспетчер фрагментов
        /// </summary>
        protected FragmentManager FragmentManager => CommonActivity?.SupportFragmentManager;

        /// <summary>
        /// Resolved from the IoC container on every access.
        /// </summary>
        protected IMvxViewModelLoader ModelLoader => MvvmCross.Mvx.IoCProvider.Resolve<IMvxViewModelLoader>();

        protected ICommonActivity CommonActivity
        {
            get
            {
                // The current top activity from MvvmCross. It is null when that activity does not
                // implement ICommonActivity, which also makes FragmentManager null.
                return Mvx.IoCProvider.Resolve<IMvxAndroidCurrentTopActivity>().Activity as ICommonActivity;
            }
        }

        #endregion

        #region Работа с фрагментами

        /// <summary>
        /// Показать фрагмент
        /// </summary>
        /// <param name="fragment"></param>
        protected virtual void Show(MvxFragment fragment, NavigationType navigationType, bool newFragment)
        {
            // newFragment is true when Show(request) had to create the fragment, and false when it
            // reuses one found by tag through the cache.
            switch (navigationType)
            {
                case NavigationType.Forward:
                    // A reused fragment in Forward mode means its view model is already on the
                    // stack, so everything above it is popped and no duplicate is pushed.
                    if (newFragment)
                    {
                        AddFragmentInStack(fragment, newFragment);
                    }
                    else
                    {
                        PopToFragment(fragment);
                    }

                    break;
                case NavigationType.Replace:
                    // When reached from Show(request), Replace view models never reuse a cached
                    // entry, so newFragment is true and a new entry is pushed on top.
                    AddFragmentInStack(fragment, newFragment);
                    break;
                case NavigationType.Clean:
                    if (newFragment)
                    {
                        // ClearAll only queues removals in _transaction; AddFragmentInStack adds
                        // to the same transaction and commits both in one go.
                        ClearAll();
                        AddFragmentInStack(fragment, true);
                    }
                    else
                    {
                        PopToFragment(fragment);
                    }

                    break;
                case NavigationType.CleanAndReplace:
                    // Drops the whole stack and then pushes, so with newFragment true the new
                    // fragment becomes the only cache entry.
                    ClearAll();
                    AddFragmentInStack(fragment, newFragment);
                    break;
                // Pushed like Replace; the difference lies in AddFragmentInStack, which keeps the
                // previous fragment attached when PresentModalOverCurrent is set.
                case NavigationType.Modal:
                    AddFragmentInStack(fragment, newFragment);
                    break;
                // Any other value leaves the stack and the fragments untouched.
                default:
                    break;
            }
        }

        /// <summary>
        /// Вернуться к конкретному фрагменту
        /// </summary>
        /// <param name="fragment"></param>
        protected virtual void PopToFragment(MvxFragment fragment)
        {
            // Uses the last entry that holds the same view model instance. Example: with cache [A,
            // B, C, D], B gives index 1 and countFragmentForRemove is 4 - 1 - 1 = 2, so C and D
            // are removed. If no entry matches, the index is -1 and the count equals cache.Count,
            // so every entry is removed.
            var currentFragmentIndex = cache.IndexOf(cache.LastOrDefault(p => p.ViewModel == fragment.ViewModel));
            // Joins a transaction already opened by an earlier step such as ClearAll; otherwise it
            // opens one for Commit to send.
            if (_transaction == null)
            {
                _transaction = FragmentManager.BeginTransaction();
            }

            SetCustomAnimation(_transaction, fragment, true);
            var countFragmentForRemove = cache.Count - currentFragmentIndex - 1;
            if (countFragmentForRemove > 0)
            {
                for (var i = currentFragmentIndex + 1; i < cache.Count(); i++)
                {
                    // Each fragment above the target is found by its cache key tag. It is hidden,
                    // queued for removal, and its view model is disposed in the background.
                    var removeFragment = FragmentManager.FindFragmentByTag(cache[i].Key.ToString());
                    OnHidingFragment(removeFragment as MvxFragment);
                    _transaction.Remove(removeFragment);
                    DisposeVM(cache[i].ViewModel);
                }
                // Cache entries are trimmed only after the loop, so the indexes stay valid while
                // iterating.
                cache.RemoveRange(currentFragmentIndex + 1, countFragmentForRemove);
            }
            OnPresentingFragment(fragment);
            // The target was detached when something was pushed over it, so it is attached again,
            // not added.
            _transaction.Attach(fragment);
            Commit();
            PresentedFragment = fragment;
        }

        /// <summary>
        /// Вычищает все фрагменты
        /// </summary>
        protected virtual void ClearAll()
        {
            if (_transaction == null)
            {
                _transaction = FragmentManager.BeginTransaction();
            }

            // Every cached fragment is queued for removal and its view model is disposed. Nothing
            // is committed here, so the caller must commit, as AddFragmentInStack does.
            cache?.ForEach(item =>
            {
                var fragmentToRemove = FragmentManager.FindFragmentByTag(item.Key.ToString());
                _transaction.Remove(fragmentToRemove);
                DisposeVM(item.ViewModel);
            });

            cache?.Clear();
            // Clearing the key keeps AddFragmentInStack from hiding or detaching a fragment that
            // is already queued for removal.
            PresentedFragment = null;
        }

        /// <summary>
        /// Добвление в стэк новый фрагмент
        /// </summary>
        /// <param name="fragment"></param>
        /// <param name="newFragemnt"></param>
        protected virtual void AddFragmentInStack(MvxFragment fragment, bool newFragemnt)
        {
            if (_transaction == null)
            {
                _transaction = FragmentManager.BeginTransaction();
            }

            SetCustomAnimation(_transaction, fragment, true);
            if (newFragemnt)
            {
                // A new entry gets a fresh Guid, and its string becomes the fragment tag that
                // every later FindFragmentByTag relies on.
                ViewModelBundleCathe bundle = new ViewModelBundleCathe(fragment.ViewModel);
                cache.Add(bundle);
                _transaction.Add(_frameLayoutId, fragment, bundle.Key.ToString());
            }
            else
            {
                // An existing fragment keeps its cache entry and its tag and is only attached
                // again.
                _transaction.Attach(fragment);
            }
            // PresentedFragment still points to the old fragment here, because it is reassigned
            // only after Commit.
            if (PresentedFragment != null)
            {
                OnHidingFragment(PresentedFragment);
                // With PresentModalOverCurrent on and a modal target, the old fragment stays
                // attached in the container and is only paused. Otherwise it is detached, which
                // destroys its view but keeps the fragment instance for a later Attach.
                if (PresentModalOverCurrent && IsModal(fragment))
                {
                    PresentedFragment.OnPause();
                }
                else
                {
                    _transaction.Detach(PresentedFragment);
                }
            }
            OnPresentingFragment(fragment);
            Commit();
            PresentedFragment = fragment;
        }

        private bool IsModal(MvxFragment fragment)
        {
            // True only when the view model implements IBaseViewModel and its VmNavigationType is
            // Modal. It drives both the choice of animation and whether the fragment underneath
            // stays attached.
            return (fragment.ViewModel as IBaseViewModel)?.VmNavigationType == NavigationType.Modal;
        }

        /// <summary>
        /// Удаление брошенного на стэк фрагмента
        /// </summary>
        /// <param name="fragment"></param>
        protected virtual void RemoveFragmentFromStack(MvxFragment fragment)
        {
            // Nothing to remove when no fragment is presented, e.g. NavigateBack on an empty
            // stack.
            if (fragment == null)
                return;
            Android.Util.Log.Error($"{Android.App.Application.Context.PackageName}:{GetType().FullName}", $"RemoveFragmentFromStack; fragment: {fragment.GetType().FullName}");
            // The fragment's own entry is the last one holding its view model instance; once it is
            // removed, the entry below it becomes the top.
            ViewModelBundleCathe cachedFragmentBundle = cache?
                .LastOrDefault(p => p.ViewModel == fragment.ViewModel);

            DisposeVM(fragment.ViewModel);

            Android.Util.Log.Error($"{Android.App.Application.Context.PackageName}:{GetType().FullName}", $"RemoveFragmentFromStack; after DisposeVM: {fragment.GetType().FullName}");

            if (cachedFragmentBundle != null && !cache.IsNullOrEmpty())
                cache.Remove(cachedFragmentBundle);

            // After the removal, the last remaining entry is the fragment to return to.
            ViewModelBundleCathe beforeFragmentCachedBundle = cache?.LastOrDefault();
            MvxFragment beforeFragment = null;
            if (beforeFragmentCachedBundle != null)
            {
                beforeFragment = FragmentManager.FindFragmentByTag(beforeFragmentCachedBundle?.Key.ToString()) as MvxFragment;
            }

            else
            {
                // With an empty cache, falls back to the last MvxFragment the fragment manager
                // still holds.
                beforeFragment = FragmentManager?.Fragments?.LastOrDefault(x => x is MvxFragment) as MvxFragment;
            }

            Android.Util.Log.Error($"{Android.App.Application.Context.PackageName}:{GetType().FullName}", $"RemoveFragmentFromStack; after get last fragment; fragment: {fragment.GetType().FullName}");
            if (_transaction == null)
            {
                Android.Util.Log.Error($"{Android.App.Application.Context.PackageName}:{GetType().FullName}", $"RemoveFragmentFromStack; before create new transaction; fragment: {fragment.GetType().FullName}");
                _transaction = FragmentManager.BeginTransaction();
            }
            Android.Util.Log.Error($"{Android.App.Application.Context.PackageName}:{GetType().FullName}", $"RemoveFragmentFromStack; before SetCustomAnimation; fragment: {fragment.GetType().FullName}");
            SetCustomAnimation(_transaction, fragment, false);
            OnHidingFragment(fragment);
            _transaction.Remove(fragment);
            if (beforeFragment != null)
            {
                // Mirrors AddFragmentInStack. A modal shown over the current screen left the
                // fragment below attached and paused, so that fragment is only resumed; otherwise
                // it was detached and must be attached again.
                if (PresentModalOverCurrent && IsModal(fragment))
                {
                    beforeFragment.OnResume();
                }
                else
                {
                    _transaction.Attach(beforeFragment);
                }
            }
            // Called even when beforeFragment is null, so overrides must accept null.
            OnPresentingFragment(beforeFragment);
            Android.Util.Log.Error($"{Android.App.Application.Context.PackageName}:{GetType().FullName}", $"RemoveFragmentFromStack; before Commit; fragment: {fragment.GetType().FullName}; transaction is empty: {_transaction.IsEmpty}");
            Commit();
            // PresentedFragment becomes null when there was nothing to go back to.
            PresentedFragment = beforeFragment;
        }

        /// <summary>
        /// Удаление брошенного на стэк фрагмента по модели вьювы
        /// </summary>
        /// <param name="viewModel"></param>
        protected virtual void CloseFragment(IMvxViewModel viewModel)
        {
            // Closing the top fragment is the normal back step.
            if (PresentedFragment?.ViewModel == viewModel)
            {
                RemoveFragmentFromStack(PresentedFragment);
            }
            else
            {
                // Otherwise the view model's last cache entry is dropped even though that entry is
                // not on top.
                var cachedFragmentBundle = cache.LastOrDefault(p => p.ViewModel == viewModel);
                if (cachedFragmentBundle != null)
                {
                    var fragment = FragmentManager.FindFragmentByTag(cachedFragmentBundle.Key.ToString()) as MvxFragment;
                    var removedIndex = cache.LastIndexOf(cachedFragmentBundle);

                    cache.RemoveAt(removedIndex);
                    DisposeVM(cachedFragmentBundle.ViewModel);

                    if (_transaction == null)
                    {
                        _transaction = FragmentManager.BeginTransaction();
                    }

                    SetCustomAnimation(_transaction, fragment, false);
                    // If the cache is now empty, the method returns before removing the fragment
                    // and without committing. The transaction and its animation stay pending in
                    // _transaction until the next Commit.
                    var beforeCachedFragmentBundle = cache.LastOrDefault();
                    if (beforeCachedFragmentBundle == null)
                        return;
                    var beforeFragment = FragmentManager.FindFragmentByTag(beforeCachedFragmentBundle.Key.ToString()) as MvxFragment;
                    OnHidingFragment(fragment);
                    _transaction.Remove(fragment);
                    if (PresentModalOverCurrent && IsModal(fragment))
                    {
                        beforeFragment.OnResume();
                    }
                    else
                    {
                        // The last remaining entry is attached and becomes the presented fragment.
                        _transaction.Attach(beforeFragment);
                    }
                    OnPresentingFragment(beforeFragment);
                    Commit();
                    PresentedFragment = beforeFragment;
                }
            }
        }
        /// <summary>
        /// Sends the shared transaction. It hides the keyboard by default and first flushes pending
        /// transactions, ignoring any errors. It then commits synchronously with CommitNow while
        /// the activity is active and with CommitAllowingStateLoss otherwise. A failed commit is
        /// reported to App Center Analytics.
        /// </summary>
        protected virtual void Commit(bool hideKeyboard = true)
        {
            if (_transaction == null)
                return;

            if (hideKeyboard)
            {
                CommonActivity.HideKeyboard();
            }
            try
            {
                FragmentManager.ExecutePendingTransactions();
            }
            catch
            {
            }
            try
            {
                // CommitAllowingStateLoss lets the change through after the activity has saved its
                // state, where a plain commit would throw; such a change can be lost if the
                // activity is recreated.
                if (CommonActivity.IsActive)
                {
                    _transaction.CommitNow();
                }
                else
                {
                    _transaction.CommitAllowingStateLoss();
                }
            }
            catch (Exception exception)
            {
                var exceptionString = exception.BuildAllMessagesAndStackTrace();
                Microsoft.AppCenter.Analytics.Analytics.TrackEvent("Ошибка при коммите транзакции в CustomAndroidFragmentPresentor", new Dictionary<string, string>
                {
                    {"IsActive", CommonActivity?.IsActive.ToString() ?? "null"},
                    {"Exeption", exceptionString}
                });
            }
            // Reached after success or after a logged failure, so a failed transaction is dropped,
            // not retried, and the next step starts a fresh one.
            _transaction = null;
        }

        /// <summary>
        /// Получить сокращенное имя
        /// </summary>
        /// <param name="type"></param>
        /// <returns></returns>
        protected virtual string GetStrippedName(Type type)
        {
            // Removes every occurrence of the markers, not just a suffix, so a view model and its
            // fragment meet on one key: RateViewModel and RateFragment both become Rate.
            // DialogFragment is removed first, because removing Fragment first would turn
            // RateDialogFragment into RateDialog.
            return type.Name.Replace("DialogFragment", "").Replace("Fragment", "").Replace("ViewModel", "").Replace("VM", "");
        }

        /// <summary>
        /// Resolves a view model type to the fragment type registered under the same stripped name;
        /// returns false when no fragment matches.
        /// </summary>
        protected virtual bool TryGetFragmentType(Type viewModelType, out Type fragmentType)
        {
            string strippedName = this.GetStrippedName(viewModelType);
            if (!this._fragmentLookup.ContainsKey(strippedName))
            {
                fragmentType = null;
                return false;
            }
            fragmentType = this._fragmentLookup[strippedName];
            return true;
        }

        /// <summary>
        /// Асинхронно диспоузит вьюмодель
        /// </summary>
        /// <param name="vm"></param>
        protected virtual void DisposeVM(IMvxViewModel vm)
        {
            // Unbinding and disposal run on a thread-pool task. Navigation does not wait for them,
            // and they may finish after the fragment is gone.
            Task.Run(() =>
            {
                var bvm = vm as IBaseViewModel;
                if (bvm != null)
                {
                    bvm.Unbind();
                }
                vm.DisposeIfDisposable();
            });
        }

        /// <summary>
        /// Установить анимацию для транзакции
        /// </summary>
        /// <param name="transaction">текущая транзакция</param>
        /// <param name="fragment">фрагмент с которым работает транзакция</param>
        /// <param name="forward">'вторая' или 'не вторая'</param>
        protected virtual void SetCustomAnimation(FragmentTransaction transaction, MvxFragment fragment, bool forward = true)
        {
            // Modal view models get custom animation resources; the others use the standard open
            // and close transitions. forward is true when pushing and false when going back.
            if (IsModal(fragment))
            {
                if (forward)
                {
                    transaction.SetCustomAnimations(Resource.Animation.modal_forward_in, Resource.Animation.forward_out);
                }
                else
                {
                    transaction.SetCustomAnimations(Resource.Animation.back_in, Resource.Animation.modal_back_out);
                }
            }
            else
            {
                if (forward)
                {
                    transaction.SetTransition(FragmentTransaction.TransitFragmentOpen);
                }
                else
                {
                    transaction.SetTransition(FragmentTransaction.TransitFragmentClose);
                }
            }
        }

        protected virtual void OnNavigation()
        {
        }

        protected virtual void OnPresentingFragment(MvxFragment fragment)
        {
        }

        protected virtual void OnHidingFragment(MvxFragment fragment)
        {
        }

        #endregion

        /// <summary>
        /// False when the top activity is not an ICommonActivity or is not active. In that case
        /// Show and Close return false, and MoveBack and NavigateBack return early.
        /// </summary>
        protected bool NavigationAvailable()
        {
            var core = CommonActivity;
            return core?.IsActive ?? false;
        }

        public virtual bool CanPop()
        {
            // A single entry means going back would leave nothing to show, so the bottom entry is
            // never popped by the back button.
            return cache.Count > 1;
        }

        #region IMvxAndroidViewPresenter implementation

        /// <summary>
        /// Главная функция переключения контента
        /// </summary>
        /// <param name="request"></param>
        /// <returns></returns>
        public override Task<bool> Show(MvxViewModelRequest request)
        {
            // The root view model is handed to the base MvvmCross presenter; only other view
            // models become fragments.
            if (request.ViewModelType != this._rootTypeVM)
            {
                var coreActivity = CommonActivity;
                if (!NavigationAvailable())
                {
                    return Task.FromResult(false);
                }
                if (coreActivity == null)
                {
                    return Task.FromResult(false);
                }

                if (!TryGetFragmentType(request.ViewModelType, out var fragmentType))
                {
                    // A view model with no matching fragment type shows an alert to the user and
                    // is not navigated to.
                    Mvx.IoCProvider.Resolve<IUserDialogs>().Alert("В разработке");
                    return Task.FromResult(false);
                }
                MvxFragment fragmentToShow = null;
                IBaseViewModel viewModelToShow = null;
                bool isNewFragment = false;
                {
                    // Reuse goes by view model type: the first cached entry of the requested type
                    // is taken.
                    var cachedFramentBundle = cache.FirstOrDefault(p => p.ViewModel.GetType() == request.ViewModelType);
                    var cachedVm = cachedFramentBundle?.ViewModel as IBaseViewModel;
                    // A cached view model is reused unless its own navigation type is Replace or
                    // CleanAndReplace. Those always get a new instance, either from an instance
                    // request or created by the loader.
                    if (cachedVm == null || cachedVm.VmNavigationType == NavigationType.Replace || cachedVm.VmNavigationType == NavigationType.CleanAndReplace)
                    {
                        if (request is MvxViewModelInstanceRequest instanceRequest && instanceRequest.ViewModelInstance != null)
                        {
                            viewModelToShow = instanceRequest.ViewModelInstance as IBaseViewModel;
                        }
                        else
                        {
                            viewModelToShow = ModelLoader.LoadViewModel(request, null, null) as IBaseViewModel;
                        }
                    }
                    else
                    {
                        viewModelToShow = cachedVm;
                        fragmentToShow = FragmentManager.FindFragmentByTag(cachedFramentBundle.Key.ToString()) as MvxFragment;
                    }
                }

                // For types other than Replace and CleanAndReplace, asking again for the type
                // already on top does not navigate. A reused tab fragment is scrolled to the top
                // instead, and true is returned.
                if (viewModelToShow.VmNavigationType != NavigationType.CleanAndReplace && viewModelToShow.VmNavigationType != NavigationType.Replace)
                {
                    if (PresentedFragment?.ViewModel != null && PresentedFragment?.ViewModel.GetType() == request.ViewModelType)
                    {
                        if (fragmentToShow is Views.TabBar.ITabFragment fr) fr.ScrollToTop();

                        OnNavigation();
                        return Task.FromResult(true);
                    }
                }

                if (fragmentToShow == null)
                {
                    // With no reusable fragment, a new one is created from the looked-up type and
                    // given the view model, which marks it as new for Show.
                    var fragmentView = Activator.CreateInstance(fragmentType) as IMvxFragmentView;
                    fragmentView.ViewModel = viewModelToShow;
                    fragmentToShow = fragmentView as MvxFragment;
                    isNewFragment = true;
                }
                OnNavigation();
                if (fragmentToShow is not null)
                    Show(fragmentToShow, viewModelToShow.VmNavigationType, isNewFragment);
            }
            else
            {
                base.Show(request);
            }
            return Task.FromResult(true);
        }

        public override Task<bool> Close(IMvxViewModel viewModel)
        {
            Android.Util.Log.Error($"{Android.App.Application.Context.PackageName}:{GetType().FullName}", $"Close; viewModel: {viewModel.GetType().FullName}");
            if (!NavigationAvailable())
            {
                return Task.FromResult(false);
            }
            // Closing the root view model only calls OnNavigation; nothing is removed.
            if (viewModel.GetType() == this._rootTypeVM)
            {
                Android.Util.Log.Error($"{Android.App.Application.Context.PackageName}:{GetType().FullName}", $"Close; OnNavigation; viewModel: {viewModel.GetType().FullName}");
                OnNavigation();
                return Task.FromResult(true);
            }
            // A presented fragment that implements IBackHandler gets the first say; if BackPressed
            // returns true, it has handled the close itself.
            if (PresentedFragment is IBackHandler && PresentedFragment.ViewModel == viewModel)
            {
                Android.Util.Log.Error($"{Android.App.Application.Context.PackageName}:{GetType().FullName}", $"Close; IBackHandler; viewModel: {viewModel.GetType().FullName}");
                if ((PresentedFragment as IBackHandler).BackPressed())
                {
                    return Task.FromResult(true);
                }
            }

            this.CloseFragment(viewModel);

            return Task.FromResult(true);
        }
        #endregion

        /// <summary>
        /// Back button order: first the presented fragment's IBackHandler, then popping the stack,
        /// then the double-press exit.
        /// </summary>
        public virtual void MoveBack()
        {
            if (!NavigationAvailable())
                return;
            if (PresentedFragment != null && PresentedFragment is IBackHandler handler && handler.BackPressed())
                return;

            if (CanPop())
            {
                NavigateBack();
                return;
            }
            // Java Date.Time is in milliseconds and integer division turns the gap into whole
            // seconds, so exiting needs less than 3000 ms between presses. For example, 2999 /
            // 1000 = 2 exits, while 3000 / 1000 = 3 shows the toast again.
            if ((new Java.Util.Date().Time - _lastBackClick.Time) / 1000 < 3)
            {
                // Finishes every activity of the task, then ends the process.
                CurrentActivity.FinishAffinity();
                Android.OS.Process.KillProcess(Android.OS.Process.MyPid());
            }
            else
            {
                _lastBackClick = new Java.Util.Date();
                CommonActivity.ShowToast("Для выхода из приложения нажмите кнопку повторно");
            }
        }

        public void NavigateBack()
        {
            if (!NavigationAvailable())
                return;
            RemoveFragmentFromStack(PresentedFragment);
        }

        /// <summary>
        /// Compares view models by reference and takes the first match.
        /// </summary>
        public Guid GetID(IMvxViewModel vm)
        {
            return cache?.FirstOrDefault(t => t.ViewModel == vm)?.Key ?? Guid.Empty;
        }

        public IMvxViewModel GetVM(Guid id)
        {
            // null when no entry has the key.
            return cache?.FirstOrDefault(t => t.Key == id)?.ViewModel;
        }
    }

    /// <summary>
    /// One stack entry: a view model paired with a Guid generated at construction, which the
    /// presenter uses as the fragment's tag.
    /// </summary>
    public class ViewModelBundleCathe
    {
        #region Публичные свойства

        /// <summary>
        /// Уникальный ключ фрагмента в кэше
        /// </summary>
        /// <value>The key.</value>
        public Guid Key { get; private set; }

        /// <summary>
        /// Модель фрагмента
        /// </summary>
        /// <value>The view model.</value>
        public IMvxViewModel ViewModel { get; set; }

        /// <summary>
        /// Данные фрагмента
        /// </summary>
        public Android.OS.Bundle Bundle { get; set; }

        #endregion

        public ViewModelBundleCathe()
        {
            // Each entry gets its own key, so two entries with the same view model type still have
            // distinct tags.
            Key = Guid.NewGuid();
        }

        public ViewModelBundleCathe(IMvxViewModel vm) : this()
        {
            ViewModel = vm;
        }
    }
}
