/*
 * Runs the application settings screen: language choice plus per-event notification switches. The
 * constructor reads the device notification permission and picks the selected language from the
 * saved culture, or from the UI culture when none is saved. Initialize loads the notification
 * events and shows them as items only while notifications are enabled. Each item reports its
 * toggle through UpdateNotification, which updates the shared model list and sends the whole list
 * back. The master switch and SetNotificationSwithValue both call ToggleNotifications to fill or
 * clear the list on the main thread. A language change clears the API cache, switches culture and
 * request headers, broadcasts a message and resets navigation.
 */
using ConnectionBase.Exceptions;
using ConnectionBase.Services;
using MvvmCross;
using MvvmCross.Commands;
using MvvmCross.ViewModels;
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using System.Threading.Tasks;
using Meldabex.API.Models.Notifications;
using Meldabex.API.Services;
using Meldabex.API.Services.ApiCache;
using Meldabex.Core.Extentions;
using Meldabex.Core.Messages;
using Meldabex.Core.Models;
using Meldabex.Core.Models.Bundles;
using Meldabex.Core.Models.PresentationHints;
using Meldabex.Core.Services;
using Meldabex.Core.ViewModels.Cabinet.Items;
using Meldabex.Core.ViewModels.Cabinet.Settings;
using Meldabex.Core.ViewModels.Menu;

namespace Meldabex.Core.ViewModels.Cabinet
{
    public class SettingsV2ViewModel : BasePageViewModel
    {
        private IDeviceService _deviceService;
        /// <summary>
        /// Shared state: LoadContent fills it, UpdateNotification changes entries in place, and
        /// ToggleNotifications builds items from it. It is null until the load completes.
        /// </summary>
        private List<LocalNotificationEventModel> _notifications;
        private MvxObservableCollection<LangItemVm> _languages;
        public MvxObservableCollection<LangItemVm> Languages
        {
            get => _languages;
            set => SetProperty(ref _languages, value);
        }

        private LangItemVm _selectedLanguage;
        public LangItemVm SelectedLanguage
        {
            get => _selectedLanguage;
            set => SetProperty(ref _selectedLanguage, value);
        }
        
        private bool _notificationEnabled;
        public bool NotificationEnabled
        {
            get => _notificationEnabled;
            // Side effects run only when the value actually changes: the system app settings open,
            // and the item list is filled or cleared to match.
            set
            {
                if (SetProperty(ref _notificationEnabled, value))
                {
                    _deviceService.OpenAppSettings();
                    ToggleNotifications();
                }
            }
        }
        
        private MvxObservableCollection<NotificationSettingItemVM> _notificationItems;
        public MvxObservableCollection<NotificationSettingItemVM> NotificationItems
        {
            get => _notificationItems;
            set => SetProperty(ref _notificationItems, value);
        }

        private IMvxCommand _langChangedCommand;
        public IMvxCommand LangChangedCommand =>
            _langChangedCommand ?? (_langChangedCommand = new MvxAsyncCommand<LangItemVm>(OnLanguageChanged));

        private INotificationsService _apiService;

        /// <summary>
        /// Resolved from the IoC container on first use and cached afterwards.
        /// </summary>
        public INotificationsService ApiService => 
            _apiService ?? (_apiService = Mvx.IoCProvider.Resolve<INotificationsService>());

        public SettingsV2ViewModel(IDeviceService deviceService)
        {
            TrackInAnalytics = true;
            AnalyticsName = "Меню приложения \\ Меню - Настройки приложения Параметр";
            AnalyticsClass = "Меню - Настройки приложения";
            _deviceService = deviceService;
            // Written to the field, not the property, so the setter's side effects of opening
            // settings and toggling items do not run during construction.
            _notificationEnabled = _deviceService.GetApplicationNotificationSettings();
            Languages = new MvxObservableCollection<LangItemVm>
            {
                new LangItemVm("ru-RU"),
                new LangItemVm("en-US")
            };

            // Matching by parent culture means any regional variant picks its language. For
            // example, "en-GB" has parent "en", the same as "en-US", so the en-US item is
            // selected.
            SelectedLanguage = AppSettings.SettingsCulture == null
                ? Languages.FirstOrDefault(x => x.Culture.Parent.Name == CultureInfo.CurrentUICulture.Parent.Name)
                : Languages.FirstOrDefault(x => x.Culture.Parent.Name == AppSettings.SettingsCulture.Parent.Name);

            // When nothing matches, a new en-US item is used. It is a separate instance from the
            // one in Languages.
            SelectedLanguage = SelectedLanguage ?? new LangItemVm("en-US");
            
        }

        private NotificationSettingItemVM SetupItem(LocalNotificationEventModel notification)
        {
            // The callback captures this notification's Id, so a toggle updates the matching entry
            // in _notifications.
            return new NotificationSettingItemVM(notification, async (enabled) => await UpdateNotification(notification.Id, enabled));
        }
        
        private async Task LoadContent()
        {
            Loading = true;

            try
            {
                _notifications = await ApiService.LoadLocalNotificationEvents(OnUnbindCTS.Token);

                // When notifications are disabled or no events came back, an empty collection is
                // set; ToggleNotifications fills it later if the switch turns on.
                if (NotificationEnabled && !_notifications.IsNullOrEmpty())
                {
                    NotificationItems = new MvxObservableCollection<NotificationSettingItemVM>(_notifications.Select(SetupItem));
                }
                else
                {
                    NotificationItems = new MvxObservableCollection<NotificationSettingItemVM>();
                }
            }
            catch (ConnectionException connectionException)
            {
                OnConnectionException(connectionException);
            }
            catch (Exception exception)
            {
                OnException(exception);
            }
            
            Loading = false;
        }

        private async Task UpdateNotification(string id, bool enabled)
        {
            // Toggles before the load completes, or with an empty list, are ignored.
            if (_notifications.IsNullOrEmpty())
            {
                return;
            }

            var item = _notifications.FirstOrDefault(n => n.Id == id);
            if (item is null)
            {
                return;
            }
            
            // The shared model is changed in place, and then the full list, not just this entry,
            // is sent to the API.
            item.Enabled = enabled;
            Loading = true;
            
            try
            {
                await ApiService.UpdateLocalNotificationEvents(_notifications, OnUnbindCTS.Token);
            }
            catch (ConnectionException connectionException)
            {
                OnConnectionException(connectionException);
            }
            catch (Exception exception)
            {
                OnException(exception);
            }
            
            Loading = false;
        }


        private async Task OnLanguageChanged(LangItemVm item)
        {
            // Choosing the culture already saved does nothing. While no culture is saved, any
            // choice goes ahead.
            if (AppSettings.SettingsCulture != null && item.Culture.Name == AppSettings.SettingsCulture.Name)
            {
                return;
            }

            Loading = true;
            // The cache is cleared before the culture switches, so later requests are not served
            // data fetched in the old language.
            Mvx.IoCProvider.Resolve<IApiCache>().ClearCache();
            await Task.Delay(500);

            AppSettings.SettingsCulture = item.Culture;
            Mvx.IoCProvider.Resolve<ILocalizationService>().SetCurrentUICulture(item.Culture);
            // Both headers carry the full culture name, for example "ru-RU".
            Mvx.IoCProvider.Resolve<IConnectionService>().Headers["Accept-Language"] = item.Culture.Name;
            Mvx.IoCProvider.Resolve<IConnectionService>().Headers["Language"] = item.Culture.Name;
            Loading = false;

            Messenger.Publish(new LanguageChangedMessage(this));

            // Navigation is reset to the main page after the message is published.
            await NavigationService.ChangePresentation(new ResetNavigationToMainPresentationHint());
        }


        private void ToggleNotifications()
        {
            if (_notifications.IsNullOrEmpty()) return;
            
            // The Select is lazy, so the item view models are created only when the main-thread
            // lambda enumerates it.
            var newItems = _notifications.Select(SetupItem);

            InvokeOnMainThread(() =>
            {
                // The list is filled only while it is empty, so enabling the switch twice does not
                // add duplicate items.
                if (NotificationEnabled && NotificationItems.IsNullOrEmpty())
                {
                    if (NotificationItems is null)
                    {
                        NotificationItems = new MvxObservableCollection<NotificationSettingItemVM>(newItems);
                    }
                    else
                    {
                        NotificationItems.AddRange(newItems);
                    }
                }
                else if (!NotificationEnabled && !NotificationItems.IsNullOrEmpty())
                {
                    NotificationItems.Clear();
                }
            });
        }

        public override Task Initialize()
        {
            // Returning the load task lets the framework await the notification load during
            // initialization.
            return LoadContent();
        }

        protected void InitFromBundle(BaseBundle baseBundle)
        {
            VmNavigationType = baseBundle.NavigationType == NavigationType.NotSet
                ? NavigationType.Push
                : baseBundle.NavigationType;
        }

        protected override void InitFromBundle(IMvxBundle parameters)
        {
            SaveBundle = new MvxBundle(parameters.Data);
            var bundle = parameters.ReadAs<WebBundle>();
            InitFromBundle(bundle);
        }

        public void SetNotificationSwithValue()
        {
            // Reads the permission again and writes the field directly, so the setter does not
            // reopen the system settings. The raised change then updates the bound switch, and the
            // item list is brought in line with it.
            _notificationEnabled = _deviceService.GetApplicationNotificationSettings();
            RaisePropertyChanged(() => NotificationEnabled);
            ToggleNotifications();
        }
        
    }
}
