// Android resource ids read by Adapters, Converters, Combiner and MenuItemTeplateSelector
// (issue 9b): 0x7f, the type, entries from 0x2000.

namespace Meldabex.Droid.Phone
{
    public partial class Resource
    {
        public partial class Color
        {
            public const int color_1 = 0x7f052000;
            public const int color_20 = 0x7f052001;
        }

        public partial class Drawable
        {
            public const int backgrount_tag = 0x7f072000;
            public const int closestMatchBackgroundBlack = 0x7f072001;
            public const int closestMatchBackgroundYellow = 0x7f072002;
            public const int ic_bp_def = 0x7f072003;
            public const int ic_bp_gg = 0x7f072004;
            public const int ic_bp_gp = 0x7f072005;
            public const int ic_calendar = 0x7f072006;
            public const int ic_chatbot = 0x7f072007;
            public const int ic_meldabex_tv = 0x7f072008;
            public const int ic_menu_about = 0x7f072009;
            public const int ic_menu_aos = 0x7f07200a;
            public const int ic_menu_birthdays = 0x7f07200b;
            public const int ic_menu_bonus = 0x7f07200c;
            public const int ic_menu_cabinet = 0x7f07200d;
            public const int ic_menu_daoh = 0x7f07200e;
            public const int ic_menu_doth = 0x7f07200f;
            public const int ic_menu_foundation = 0x7f072010;
            public const int ic_menu_help = 0x7f072011;
            public const int ic_menu_o = 0x7f072012;
            public const int ic_menu_penerp = 0x7f072013;
            public const int ic_menu_player = 0x7f072014;
            public const int ic_menu_school = 0x7f072015;
            public const int ic_menu_settings = 0x7f072016;
            public const int ic_menu_shape = 0x7f072017;
            public const int ic_menu_skazka = 0x7f072018;
            public const int ic_menu_squad = 0x7f072019;
            public const int ic_menu_store = 0x7f07201a;
            public const int ic_menu_stream = 0x7f07201b;
            public const int ic_menu_ztv = 0x7f07201c;
            public const int ic_notifications = 0x7f07201d;
            public const int ic_quiz = 0x7f07201e;
            public const int ic_ticket = 0x7f07201f;
            public const int rounded_blue_corners = 0x7f072020;
            public const int rounded_green_corners = 0x7f072021;
            public const int score_panel_gradient = 0x7f072022;
            public const int score_panel_gradient_yellow = 0x7f072023;
            public const int tag_black = 0x7f072024;
            public const int text_radius_5_dark = 0x7f072025;
            public const int text_radius_5_white = 0x7f072026;
        }

        public partial class Id
        {
            public const int buyTicketsButton = 0x7f092000;
            public const int buyTicketsButtonsTopDivider = 0x7f092001;
            public const int buyTicketsButtonsView = 0x7f092002;
            public const int descriptionLabel = 0x7f092003;
            public const int EventsRecyclerView = 0x7f092004;
            public const int eventTimeLabel = 0x7f092005;
            public const int freebetButton = 0x7f092006;
            public const int freebetTitle = 0x7f092007;
            public const int freeTitle = 0x7f092008;
            public const int homeTeamScoreLabel = 0x7f092009;
            public const int imageView2 = 0x7f09200a;
            public const int imageView3 = 0x7f09200b;
            public const int imageView4 = 0x7f09200c;
            public const int imageView5 = 0x7f09200d;
            public const int item_holder_closest_match_after_player_large = 0x7f09200e;
            public const int item_holder_closest_match_after_player_medium = 0x7f09200f;
            public const int item_holder_closest_match_after_player_small = 0x7f092010;
            public const int item_holder_closest_match_buttons_layout = 0x7f092011;
            public const int item_holder_closest_match_events = 0x7f092012;
            public const int item_vh_closest_match_btn_review = 0x7f092013;
            public const int item_vh_closest_match_btn_review_title = 0x7f092014;
            public const int item_vh_closest_match_btn_stats = 0x7f092015;
            public const int item_vh_closest_match_btn_stats_title = 0x7f092016;
            public const int itemContainerView = 0x7f092017;
            public const int koef1button = 0x7f092018;
            public const int koef1Value = 0x7f092019;
            public const int koef1View = 0x7f09201a;
            public const int koef2Value = 0x7f09201b;
            public const int koef3Value = 0x7f09201c;
            public const int koef3View = 0x7f09201d;
            public const int ligaBgView = 0x7f09201e;
            public const int mainTitle = 0x7f09201f;
            public const int onStadiumButtonsRecyclerView = 0x7f092020;
            public const int onStadiumButtonsView = 0x7f092021;
            public const int onTheRoadTeamScoreLabel = 0x7f092022;
            public const int playerPhotoImage = 0x7f092023;
            public const int scorePanel = 0x7f092024;
            public const int scoreSeparator = 0x7f092025;
            public const int textView1 = 0x7f092026;
            public const int textView2 = 0x7f092027;
            public const int textView3 = 0x7f092028;
            public const int textView4 = 0x7f092029;
            public const int textView5 = 0x7f09202a;
            public const int textView6 = 0x7f09202b;
            public const int tournament = 0x7f09202c;
            public const int translationsButton = 0x7f09202d;
            public const int watchForFreeButton = 0x7f09202e;
            public const int watchForTitle = 0x7f09202f;
            public const int winlineButtonBig = 0x7f092030;
            public const int winlineButtonSmall = 0x7f092031;
            public const int winlineContainerView = 0x7f092032;
            public const int winlineFreebetBig = 0x7f092033;
            public const int winlineFreebetSmall = 0x7f092034;
            public const int yourTicketsButton = 0x7f092035;
            public const int yourTicketsButtonsTopDivider = 0x7f092036;
            public const int yourTicketsButtonTitle = 0x7f092037;
        }

        public partial class Layout
        {
            public const int item_onstadium_button = 0x7f0b2000;
            public const int list_fotter = 0x7f0b2001;
            public const int row_menu_view = 0x7f0b2002;
            public const int row_menu_view_user = 0x7f0b2003;
        }
    }
}
