/*
 * Binding converter that turns a menu item kind, passed as the binding parameter, into the
 * drawable resource id of its icon. The bound bool value plays no part in the choice; only the
 * parameter does. Each listed MenuItemType maps to one drawable, and every case breaks, so no
 * mapping falls through into another.
 */
using System;
using Android.Graphics;
using MvvmCross.Converters;

namespace Meldabex.Droid.Phone.Converters
{
    public class MenuItemTypeValueConverter : MvxValueConverter<bool, int>
    {
        public bool BackgroundColor { get; set; }

        protected override int Convert(bool value, Type targetType, object parameter, System.Globalization.CultureInfo culture)
        {
            // Callers receive -1 for any MenuItemType member that has no case below.
            var result = -1;

            // The parameter is unboxed directly to MenuItemType. A null parameter throws
            // NullReferenceException and a different boxed type throws InvalidCastException, so
            // bindings must pass the enum value itself.
            switch ((Meldabex.Core.ViewModels.Menu.Models.MenuItemType)parameter)
            {
                case Core.ViewModels.Menu.Models.MenuItemType.Birthdays:
                    result = Resource.Drawable.ic_menu_birthdays;
                    break;
                // EventFriday and TouchFriday map to similar-looking drawables, ic_menu_daoh and
                // ic_menu_doth, so check which one is meant when editing either.
                case Core.ViewModels.Menu.Models.MenuItemType.EventFriday:
                    result = Resource.Drawable.ic_menu_daoh;
                    break;
                case Core.ViewModels.Menu.Models.MenuItemType.TouchFriday:
                    result = Resource.Drawable.ic_menu_doth;
                    break;
                case Core.ViewModels.Menu.Models.MenuItemType.AcademyOfEvents:
                    result = Resource.Drawable.ic_menu_aos;
                    break;
                case Core.ViewModels.Menu.Models.MenuItemType.Store:
                    result = Resource.Drawable.ic_menu_store;
                    break;
                case Core.ViewModels.Menu.Models.MenuItemType.Bonus:
                    result = Resource.Drawable.ic_menu_bonus;
                    break;
                case Core.ViewModels.Menu.Models.MenuItemType.MeldabexTv:
                    result = Resource.Drawable.ic_menu_ztv;
                    break;
                case Core.ViewModels.Menu.Models.MenuItemType.Overall:
                    result = Resource.Drawable.ic_menu_o;
                    break;
                case Core.ViewModels.Menu.Models.MenuItemType.About:
                    result = Resource.Drawable.ic_menu_about;
                    break;
                case Core.ViewModels.Menu.Models.MenuItemType.Settings:
                    result = Resource.Drawable.ic_menu_settings;
                    break;
                case Core.ViewModels.Menu.Models.MenuItemType.Cabinet:
                    result = Resource.Drawable.ic_menu_cabinet;
                    break;
                case Core.ViewModels.Menu.Models.MenuItemType.HelpSupport:
                    result = Resource.Drawable.ic_menu_help;
                    break;
                case Core.ViewModels.Menu.Models.MenuItemType.Penerp:
                    result = Resource.Drawable.ic_menu_penerp;
                    break;
                case Core.ViewModels.Menu.Models.MenuItemType.Shape:
                    result = Resource.Drawable.ic_menu_shape;
                    break;
                case Core.ViewModels.Menu.Models.MenuItemType.Squad:
                    result = Resource.Drawable.ic_menu_squad;
                    break;
                case Core.ViewModels.Menu.Models.MenuItemType.SchoolOfMeldabex:
                    result = Resource.Drawable.ic_menu_school;
                    break;
                case Core.ViewModels.Menu.Models.MenuItemType.Foundation:
                    result = Resource.Drawable.ic_menu_foundation;
                    break;
                case Core.ViewModels.Menu.Models.MenuItemType.MyProfileSkazka:
                    result = Resource.Drawable.ic_menu_skazka;
                    break;
                case Core.ViewModels.Menu.Models.MenuItemType.Player:
                    result = Resource.Drawable.ic_menu_player;
                    break;
                case Core.ViewModels.Menu.Models.MenuItemType.WhiteStream:
                    result = Resource.Drawable.ic_menu_stream;
                    break;
                // These last three kinds use drawables whose names lack the ic_menu_ prefix used
                // by the other cases.
                case Core.ViewModels.Menu.Models.MenuItemType.Notifications:
                    result = Resource.Drawable.ic_notifications;
                    break;
                case Core.ViewModels.Menu.Models.MenuItemType.Quiz:
                    result = Resource.Drawable.ic_quiz;
                    break;
                case Core.ViewModels.Menu.Models.MenuItemType.Calendar:
                    result = Resource.Drawable.ic_calendar;
                    break;
            }

            // The result is an int resource id; for example, Store gives
            // Resource.Drawable.ic_menu_store.
            return result;
        }
    }
}
