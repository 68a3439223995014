/*
 * Adds notification badges, tab highlighting and per-fragment animations on top of
 * CustomAndroidFragmentPresenter. Once the messenger is registered, it subscribes to
 * MenuNotificationsCountMessage and keeps a has-notifications flag. The flag is pushed into the
 * presented fragment right away and into each fragment as it is presented. Presenting a tab
 * fragment also tells the main activity's view model which tab to show, and a
 * ResetNavigationToMainPresentationHint navigates to MainViewModel.
 */
using System;
using System.Collections.Generic;
using System.Reflection;
using System.Threading.Tasks;
using AndroidX.Fragment.App;
using MvvmCross;
using MvvmCross.IoC;
using MvvmCross.Navigation;
using MvvmCross.Plugin.Messenger;
using MvvmCross.Platforms.Android.Presenters;
using MvvmCross.Platforms.Android.Views.Fragments;
using MvvmCross.ViewModels;
using Meldabex.Core.Messages;
using Meldabex.Core.Models;
using Meldabex.Core.Models.PresentationHints;
using Meldabex.Core.ViewModels.Main;
using Meldabex.Droid.Phone.Views;
using Meldabex.Droid.Phone.Views._base;
using Meldabex.Droid.Phone.Views.CurrentMatch;
using Meldabex.Droid.Phone.Views.Matches.Match.Team.VotePlayers;
using Meldabex.Droid.Phone.Views.Quiz;
using Meldabex.Droid.Phone.Views.StartBanner;
using Meldabex.Droid.Phone.Views.TabBar;

namespace Meldabex.Droid.Phone.Presenter
{
    public class MeldabexFragmentPresenter : CustomAndroidFragmentPresenter
    {

        /// <summary>
        /// True when the last count message reported more than zero; it stays false until a message
        /// arrives.
        /// </summary>
        public bool HasNewNotifications { get; private set; } = false;

        #region Приватные поля и свойства

        /// <summary>
        /// Keeps the subscription token referenced, since MvvmCross messenger subscriptions end
        /// once their token is garbage collected.
        /// </summary>
        private MvxSubscriptionToken _notificationsCountSubscriptionToken;
        /// <summary>
        /// null when the current activity is not a MainActivity, in which case tab highlighting is
        /// skipped.
        /// </summary>
        private MainActivity MainActivity => CurrentActivity as MainActivity;

        #endregion

        #region Цпрпрпрп / фабрики

        /// <summary>
        /// Конструктор
        /// </summary>
        /// <param name="contentFrameId"></param>
        public MeldabexFragmentPresenter(int contentFrameId, Type rootVMType, IEnumerable<Assembly> viewAssemblies) : base(contentFrameId, rootVMType, viewAssemblies)
        {
            // Runs the subscription as soon as IMvxMessenger is available, whether it is
            // registered before or after this presenter is built.
            MvvmCross.Mvx.IoCProvider.CallbackWhenRegistered<IMvxMessenger>((obj) =>
            {
                this._notificationsCountSubscriptionToken = obj.Subscribe<MenuNotificationsCountMessage>(OnNotificationCountMessage);
            });
            // The hint becomes a normal navigation to MainViewModel, so the stack changes as
            // Show(request) decides for that view model.
            AddPresentationHintHandler<ResetNavigationToMainPresentationHint>(HandleResetNavigation);
        }

        private Task<bool> HandleResetNavigation(ResetNavigationToMainPresentationHint arg)
        {
            return MvvmCross.Mvx.IoCProvider.Resolve<IMvxNavigationService>().Navigate<MainViewModel>();
        }
        #endregion

       

        #region
        /// <summary>
        /// Вызывается, когда отображается фрагмент
        /// </summary>
        /// <param name="fragment"></param>
        protected override void OnPresentingFragment(MvxFragment fragment)
        {
            base.OnPresentingFragment(fragment);
            // Runs on every presentation, including a null fragment when going back leaves
            // nothing; the pattern checks skip null.
            if (fragment is IMeldabexCommonFragment meldabexFragment)
            {
                meldabexFragment.HasNotifications = HasNewNotifications;
            }

            CheckTab(fragment);
        }

        /// <summary>
        /// Проверяет, фрагмент содержит таб - и подсвечивает его
        /// </summary>
        /// <param name="fragment"></param>
        private void CheckTab(MvxFragment fragment)
        {
            if (fragment is ITabFragment tabFragment)
            {
                // Each step is null-conditional, so a missing activity, view model or command
                // skips the highlighting.
                MainActivity?.ViewModel?.DisplayTabChanged?.Execute(tabFragment.TabType);
            }
        }

        #endregion

        #region

        /// <summary>
        /// реакция на получение количества уведомлений
        /// </summary>
        /// <param name="obj"></param>
        private void OnNotificationCountMessage(MenuNotificationsCountMessage obj)
        {
            HasNewNotifications = obj.Count > 0;

            // Only the presented fragment is updated now; other fragments pick up the flag in
            // OnPresentingFragment when they are shown next.
            if (PresentedFragment is IMeldabexCommonFragment meldabexFragment)
            {
                meldabexFragment.HasNotifications = HasNewNotifications;
                meldabexFragment.NotificationStateChanged();
            }
        }

        #endregion

        protected override void SetCustomAnimation(FragmentTransaction transaction, MvxFragment fragment, bool forward = true)
        {
             // VotePlayerFragment is checked first. The match, quiz and start banner fragments
             // share one set of animations, and all others fall back to the base modal and
             // transition rules.
             if (fragment is VotePlayerFragment)
            {
                SetVoteFragmentAnimation(transaction, forward);
            }
            else if (fragment is CurrentMatchFragment || fragment is QuizFragment || fragment is StartBannerFragment)
            {
                SetCurrentMatchFragmentAnimation(transaction, forward);
            }
            else
            {
                base.SetCustomAnimation(transaction, fragment, forward);
            }
        }
        /// <summary>
        /// Базовые анимации для окна голосования за лучшего игрока
        /// </summary>
        /// <param name="transaction">текущая транзакция</param>
        /// <param name="forward">'вторая' или 'не вторая'</param>
        private static void SetVoteFragmentAnimation(FragmentTransaction transaction, bool forward)
        {
            if (forward)
            {
                transaction.SetCustomAnimations(Resource.Animation.diagonal_next_fragment_enter_container, Resource.Animation.forward_out);

            }
            else
            {
                transaction.SetCustomAnimations(Resource.Animation.back_in, Resource.Animation.diagonal_back_exit_container);
            }
        }

        /// <summary>
        /// Базовые анимации для окна матча 
        /// </summary>
        /// <param name="transaction">текущая транзакция</param>
        /// <param name="forward">'вторая' или 'не вторая'</param>
        private static void SetCurrentMatchFragmentAnimation(FragmentTransaction transaction, bool forward)
        {
            // Both directions use the same enter and exit resources, so going back animates like
            // going forward.
            if (forward)
            {
                transaction.SetCustomAnimations(Resource.Animation.back_in, Resource.Animation.forward_out);

            }
            else
            {
                transaction.SetCustomAnimations(Resource.Animation.back_in, Resource.Animation.forward_out);
            }
        }
    }
}
