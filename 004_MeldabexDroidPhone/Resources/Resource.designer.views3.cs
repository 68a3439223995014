// Android resource ids used by Views/Cabinet, Auth, Menu, Club, Contacts, Discount, Notifications, Quiz, Search, Shop, Stadium,
// StadiumServices, StartBanner, OnMatch, Office, AnimatedLaunchScreen, Web and Onboarding (ids 0x7fTT5000-0x7fTT5fff).

namespace Meldabex.Droid.Phone
{
    public partial class Resource
    {
        public partial class Animation
        {
            public const int alpha_in = 0x7f015000;
            public const int alpha_in_bottom = 0x7f015001;
            public const int alpha_out = 0x7f015002;
            public const int alpha_out_top = 0x7f015003;
            public const int fade_in = 0x7f015004;
            public const int fade_in_content = 0x7f015005;
            public const int fade_out = 0x7f015006;
            public const int fade_out_content = 0x7f015007;
            public const int slide_down_middle = 0x7f015008;
            public const int slide_up_short = 0x7f015009;
        }

        public partial class Boolean
        {
            public const int tablet = 0x7f035000;
        }

        public partial class Drawable
        {
            public const int cross_circle = 0x7f075000;
            public const int ic_place = 0x7f075001;
            public const int ic_place_active = 0x7f075002;
            public const int ic_search_close = 0x7f075003;
            public const int loupe = 0x7f075004;
            public const int rounded_0_grey_0 = 0x7f075005;
            public const int rounded_8_grey_all = 0x7f075006;
            public const int rounded_8_grey_bottom = 0x7f075007;
            public const int rounded_8_grey_top = 0x7f075008;
            public const int search_ic_clear_grey = 0x7f075009;
        }

        public partial class Id
        {
            public const int TabLayout = 0x7f095000;
            public const int ViewPager = 0x7f095001;
            public const int action_search = 0x7f095002;
            public const int annotation_discount_shop = 0x7f095003;
            public const int annotation_discount_shop_description = 0x7f095004;
            public const int annotation_discount_shop_image = 0x7f095005;
            public const int annotation_discount_shop_name = 0x7f095006;
            public const int annotation_discount_shop_scroll_view = 0x7f095007;
            public const int annotation_discount_shop_url = 0x7f095008;
            public const int auth_overlay = 0x7f095009;
            public const int auth_welcome = 0x7f09500a;
            public const int barcodeContainer = 0x7f09500b;
            public const int bottom_view = 0x7f09500c;
            public const int cancelCipButton = 0x7f09500d;
            public const int changePhotoButton = 0x7f09500e;
            public const int clearSearchImage = 0x7f09500f;
            public const int clearSearchImageContainer = 0x7f095010;
            public const int clear_search_image_view = 0x7f095011;
            public const int container = 0x7f095012;
            public const int cropLayout = 0x7f095013;
            public const int detailsEditText = 0x7f095014;
            public const int discount_fragment_container_map = 0x7f095015;
            public const int discount_fragment_tab_layout = 0x7f095016;
            public const int discount_list_recycler_view = 0x7f095017;
            public const int discount_view_pager = 0x7f095018;
            public const int doneClipButton = 0x7f095019;
            public const int editDataView = 0x7f09501a;
            public const int fragment_news_details_more = 0x7f09501b;
            public const int fragment_onMatch_overlay = 0x7f09501c;
            public const int fragment_onMatch_overlayTopSpace = 0x7f09501d;
            public const int home_onMatch_pager = 0x7f09501e;
            public const int home_onMatch_wormDotsIndicator = 0x7f09501f;
            public const int langCardView = 0x7f095020;
            public const int layout_actionSheetPicker_cancel = 0x7f095021;
            public const int layout_actionSheetPicker_copyLink = 0x7f095022;
            public const int layout_actionSheetPicker_showLink = 0x7f095023;
            public const int menu_recycler = 0x7f095024;
            public const int messenger_button = 0x7f095025;
            public const int minus_button = 0x7f095026;
            public const int notificationSwitch = 0x7f095041;
            public const int notifications_tabLayout = 0x7f095027;
            public const int onboarding_next_button = 0x7f095028;
            public const int onboarding_page_indicator = 0x7f095029;
            public const int pPager = 0x7f09502a;
            public const int plus_button = 0x7f09502b;
            public const int progress = 0x7f09502c;
            public const int recycler = 0x7f09502d;
            public const int recycler_view = 0x7f09502e;
            public const int searchCategoriesRecyclerView = 0x7f09502f;
            public const int searchEditText = 0x7f095030;
            public const int searchResultRecyclerView = 0x7f095031;
            public const int search_edit_text = 0x7f095032;
            public const int search_frame = 0x7f095033;
            public const int selectedIndicatorView = 0x7f095042;
            public const int separator = 0x7f095034;
            public const int space = 0x7f095035;
            public const int stubEnd = 0x7f095036;
            public const int stubEndAdd = 0x7f095037;
            public const int tablayout = 0x7f095038;
            public const int tabs = 0x7f095039;
            public const int text_version = 0x7f09503a;
            public const int ticktsChromeWebView = 0x7f09503b;
            public const int toolbarShadowView = 0x7f09503c;
            public const int top_view = 0x7f09503d;
            public const int user_button = 0x7f09503e;
            public const int viewPager = 0x7f09503f;
            public const int webView = 0x7f095040;
        }

        public partial class Layout
        {
            public const int Cabinet_Activities = 0x7f0b5000;
            public const int Cabinet_CabinetDetails = 0x7f0b5001;
            public const int Cabinet_ChangePassword = 0x7f0b5002;
            public const int Cabinet_EditProfile = 0x7f0b5003;
            public const int Cabinet_Orders = 0x7f0b5004;
            public const int Cabinet_Profile = 0x7f0b5005;
            public const int Settings_Events = 0x7f0b5006;
            public const int Settings_Personal = 0x7f0b5007;
            public const int busy_indicator_view = 0x7f0b5008;
            public const int family_spinner_dialog = 0x7f0b5009;
            public const int footer = 0x7f0b500a;
            public const int fragment_animated_launch_screen_layout = 0x7f0b500b;
            public const int fragment_auth_layout = 0x7f0b500c;
            public const int fragment_cabinet = 0x7f0b500d;
            public const int fragment_cabinet2 = 0x7f0b500e;
            public const int fragment_club = 0x7f0b500f;
            public const int fragment_contacts = 0x7f0b5010;
            public const int fragment_my_tickets_orders = 0x7f0b5011;
            public const int fragment_my_tickets_orders_parking = 0x7f0b5012;
            public const int fragment_my_tickets_orders_subscriptions = 0x7f0b5013;
            public const int fragment_my_tickets_orders_tickets = 0x7f0b5014;
            public const int fragment_my_tickets_subscriptions = 0x7f0b5015;
            public const int fragment_my_tickets_tickets = 0x7f0b5016;
            public const int fragment_notifications = 0x7f0b5017;
            public const int fragment_notifications_details = 0x7f0b5018;
            public const int fragment_notifications_list = 0x7f0b5019;
            public const int fragment_notifications_list_archive = 0x7f0b501a;
            public const int fragment_office = 0x7f0b501b;
            public const int fragment_onboarding = 0x7f0b501c;
            public const int fragment_onmatch = 0x7f0b501d;
            public const int fragment_settings = 0x7f0b501e;
            public const int fragment_settings_app = 0x7f0b501f;
            public const int fragment_v2_mytikects = 0x7f0b5020;
            public const int fragment_v2settings_main = 0x7f0b5021;
            public const int fragment_web_with_header = 0x7f0b5022;
            public const int home_team_item = 0x7f0b5023;
            public const int item_login_layout = 0x7f0b5024;
            public const int item_match = 0x7f0b5025;
            public const int item_news = 0x7f0b5026;
            public const int item_notification_setting = 0x7f0b5027;
            public const int item_onboarding_slide = 0x7f0b5028;
            public const int item_registration_layout = 0x7f0b5029;
            public const int item_search_category = 0x7f0b502a;
            public const int item_search_person = 0x7f0b502b;
            public const int item_search_podcast_episode = 0x7f0b502c;
            public const int item_settings_event_multiselect = 0x7f0b502d;
            public const int item_settings_events_item = 0x7f0b502e;
            public const int item_settings_header = 0x7f0b502f;
            public const int item_tickets_header_with_date = 0x7f0b5030;
            public const int managers_fragment = 0x7f0b5031;
            public const int menu = 0x7f0b5032;
            public const int menu_header_footer_view = 0x7f0b5033;
            public const int menu_item = 0x7f0b5034;
            public const int menu_item_search = 0x7f0b5035;
            public const int menu_item_user = 0x7f0b5036;
            public const int screen_discount = 0x7f0b5037;
            public const int screen_discount_list = 0x7f0b5038;
            public const int screen_discount_map = 0x7f0b5039;
            public const int searchresult = 0x7f0b503a;
            public const int shop = 0x7f0b503b;
            public const int shop_profile_header = 0x7f0b503c;
            public const int stadium = 0x7f0b503d;
            public const int stadiumservices = 0x7f0b503e;
            public const int table_place_page = 0x7f0b503f;
            public const int web_view_page = 0x7f0b5040;
        }

        public partial class Menu
        {
            public const int menu_search = 0x7f0c5000;
        }
    }
}
