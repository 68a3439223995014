// Android resource ids used by Views/News, PhotoNews, PhotoViewer, Media, ViewHolders, Comments and VideoNews (ids 0x7fTT4000-0x7fTT4fff).

namespace Meldabex.Droid.Phone
{
    public partial class Resource
    {
        public partial class Animation
        {
            public const int fadein = 0x7f014000;
            public const int fadeout = 0x7f014001;
        }

        public partial class Color
        {
            public const int colorPrimary = 0x7f054000;
            public const int EventCardColor = 0x7f054001;
            public const int gray_darker = 0x7f054002;
            public const int meldabex_royal_blue = 0x7f054003;
            public const int meldabexMainColor = 0x7f054004;
            public const int meldabexMainColorSecond = 0x7f054005;
            public const int meldabexMainDark = 0x7f054006;
            public const int new_pink = 0x7f054007;
            public const int new_red = 0x7f054008;
            public const int new_yellow = 0x7f054009;
            public const int new_yellowWinLine = 0x7f05400a;
            public const int white = 0x7f05400b;
        }

        public partial class Drawable
        {
            public const int animation = 0x7f074000;
            public const int assist_icon = 0x7f074001;
            public const int ball_icon = 0x7f074002;
            public const int ic_arrow_down_icon = 0x7f074003;
            public const int ic_arrow_up_icon = 0x7f074004;
            public const int ic_fan = 0x7f074005;
            public const int ic_substitute_out = 0x7f074006;
            public const int ic_win_line_wazzup = 0x7f074007;
            public const int icon_next_episod = 0x7f074008;
            public const int icon_previous_episod = 0x7f074009;
            public const int oppshootingood = 0x7f07400a;
            public const int transfermarkt_play_icon = 0x7f07400b;
            public const int winline_title = 0x7f07400c;
            public const int winline_title_en = 0x7f07400d;
        }

        public partial class Id
        {
            public const int addittionallyTimeTextView = 0x7f094000;
            public const int all_episodes_text_view = 0x7f094001;
            public const int allMatchesLinearLayout = 0x7f094002;
            public const int allMatchesTextView = 0x7f094003;
            public const int AnswerButton = 0x7f094004;
            public const int arrowImageView = 0x7f094005;
            public const int authorTextView = 0x7f094006;
            public const int avatarImageView = 0x7f094007;
            public const int back_view = 0x7f094008;
            public const int backgroundView = 0x7f094009;
            public const int borderView = 0x7f09400a;
            public const int bottom_layout = 0x7f09400b;
            public const int buttons_linear_layout = 0x7f09400c;
            public const int buttonsLinearLayout = 0x7f09400d;
            public const int captainImageView = 0x7f09400e;
            public const int CardImageView = 0x7f09400f;
            public const int categoryTextView = 0x7f094010;
            public const int composition_tab_list_item_player_common_events_linear_layout = 0x7f094011;
            public const int composition_tab_list_item_player_field_background_view = 0x7f094012;
            public const int composition_tab_list_item_player_field_captain_icon_image_view = 0x7f094013;
            public const int composition_tab_list_item_player_field_common_events_linear_layout = 0x7f094014;
            public const int composition_tab_list_item_player_field_position_text_view = 0x7f094015;
            public const int composition_tab_list_item_player_name_text_view = 0x7f094016;
            public const int composition_tab_list_item_player_number_background_view = 0x7f094017;
            public const int composition_tab_list_item_player_number_image_view = 0x7f094018;
            public const int composition_tab_list_item_player_number_image_view_container = 0x7f094019;
            public const int composition_tab_list_item_player_number_replacement_text_view = 0x7f09401a;
            public const int composition_tab_list_item_player_number_text_view = 0x7f09401b;
            public const int composition_tab_list_item_player_replacement_container = 0x7f09401c;
            public const int composition_tab_list_item_player_replacement_image_view = 0x7f09401d;
            public const int composition_tab_list_item_player_special_icon_image_view = 0x7f09401e;
            public const int conditionalImageView = 0x7f09401f;
            public const int content = 0x7f094020;
            public const int content_container = 0x7f094021;
            public const int content_recycler_view = 0x7f094022;
            public const int content_scroll_view = 0x7f094023;
            public const int content_sliding_tabs_view = 0x7f094024;
            public const int contentConstraintLayout = 0x7f094025;
            public const int ContentLinearLayout = 0x7f094026;
            public const int contentLinearLayout = 0x7f094027;
            public const int ContentRecyclerView = 0x7f094028;
            public const int contentRecyclerView = 0x7f094029;
            public const int contentScrollView = 0x7f09402a;
            public const int contentSlidingTabsView = 0x7f09402b;
            public const int contentViewPager = 0x7f09402c;
            public const int countEpisodesTextView = 0x7f09402d;
            public const int CountTextView = 0x7f09402e;
            public const int date_text_view = 0x7f09402f;
            public const int dateTextView = 0x7f094030;
            public const int descitipionTextView = 0x7f094031;
            public const int description_text_view = 0x7f094032;
            public const int descriptionTextView = 0x7f094033;
            public const int durationTextView = 0x7f094034;
            public const int episode_image = 0x7f094035;
            public const int episodeImageView = 0x7f094036;
            public const int eventContainer = 0x7f094037;
            public const int eventImageView = 0x7f094038;
            public const int fieldLinesLinearLayout = 0x7f094039;
            public const int filterActionSheetButton = 0x7f09403a;
            public const int firstCardView = 0x7f09403b;
            public const int FocusedTvTitleTextView = 0x7f09403c;
            public const int fragment_news_detail_content_webView = 0x7f09403d;
            public const int fragment_recycler = 0x7f09403e;
            public const int fullStatisticsTextView = 0x7f09403f;
            public const int fullStatisticsView = 0x7f094040;
            public const int FullStatisticTextView = 0x7f094041;
            public const int headerRecyclerView = 0x7f094042;
            public const int homeTeamImageView = 0x7f094043;
            public const int homeTeamScoreTextView = 0x7f094044;
            public const int iconImageView = 0x7f094045;
            public const int image_details_layout = 0x7f094046;
            public const int item_match_composition_player_field_common_events_container = 0x7f094047;
            public const int item_match_composition_player_special_event_count_container = 0x7f094048;
            public const int item_match_composition_player_special_event_count_text_view = 0x7f094049;
            public const int lastMatchesLinearLayout = 0x7f09404a;
            public const int lastMatchesTextView = 0x7f09404b;
            public const int LeftBackgroundView = 0x7f09404c;
            public const int leftImageView = 0x7f09404d;
            public const int LeftValueTextView = 0x7f09404e;
            public const int LeftValueView = 0x7f09404f;
            public const int LikeButton = 0x7f094050;
            public const int likeCountTextView = 0x7f094051;
            public const int logoImageView = 0x7f094052;
            public const int mainPlayersLinearLayout = 0x7f094053;
            public const int mainPlayersRecyclerView = 0x7f094054;
            public const int mainPlayersTitleTextView = 0x7f094055;
            public const int matchesCountTextView = 0x7f094056;
            public const int MatchReviewLinearLayout = 0x7f094057;
            public const int MeldabexTvRecyclerView = 0x7f094058;
            public const int MoreButton = 0x7f094059;
            public const int moreImageView = 0x7f09405a;
            public const int moreTextView = 0x7f09405b;
            public const int nameTeamTextView = 0x7f09405c;
            public const int nameTextView = 0x7f09405d;
            public const int newEpisodesLinearLayout = 0x7f09405e;
            public const int noInformationTextView = 0x7f09405f;
            public const int numberBackgroundView = 0x7f094060;
            public const int numberTextView = 0x7f094061;
            public const int onTheRoadTeamImageView = 0x7f094062;
            public const int onTheRoadTeamScoreTextView = 0x7f094063;
            public const int percentTextView = 0x7f094064;
            public const int photoImageView = 0x7f094065;
            public const int photonewscontent_top_lable = 0x7f094066;
            public const int placementOfPlayersTextView = 0x7f094067;
            public const int playerContainerView = 0x7f094068;
            public const int playerImageView = 0x7f094069;
            public const int playerNameTextView = 0x7f09406a;
            public const int pointsCountTextView = 0x7f09406b;
            public const int positionImageView = 0x7f09406c;
            public const int positionTextView = 0x7f09406d;
            public const int positionTitleTextView = 0x7f09406e;
            public const int previewImageView = 0x7f09406f;
            public const int profileNameTextView = 0x7f094070;
            public const int profileNiknameTextView = 0x7f094071;
            public const int publicationDateTextView = 0x7f094072;
            public const int publicationImageView = 0x7f094073;
            public const int radiusContainerView = 0x7f094074;
            public const int retweetCountTextView = 0x7f094075;
            public const int RightBackgroundView = 0x7f094076;
            public const int RightValueTextView = 0x7f094077;
            public const int RightValueView = 0x7f094078;
            public const int RootView = 0x7f094079;
            public const int scoreLinearLayout = 0x7f09407a;
            public const int secondCardView = 0x7f09407b;
            public const int shareImageView = 0x7f09407c;
            public const int socialNetworkImageView = 0x7f09407d;
            public const int sparePlayersLinearLayout = 0x7f09407e;
            public const int sparePlayersTextView = 0x7f09407f;
            public const int sparePlayersTitleTextView = 0x7f094080;
            public const int swipeRefreshLayout = 0x7f094081;
            public const int tagsRecyclerView = 0x7f094082;
            public const int tapView = 0x7f094083;
            public const int teamImageView = 0x7f094084;
            public const int teamLogoBackgroundView = 0x7f094085;
            public const int teamWinningGraphicView = 0x7f094086;
            public const int time_text_view = 0x7f094087;
            public const int timeline_linear_layout = 0x7f094088;
            public const int timeTextView = 0x7f094089;
            public const int title_podcast_text_view = 0x7f09408a;
            public const int title_text_view = 0x7f09408b;
            public const int title_timeline_text_view = 0x7f09408c;
            public const int TitleTextView = 0x7f09408d;
            public const int titleTextView = 0x7f09408e;
            public const int top_bar_title_text_view = 0x7f09408f;
            public const int top_bar_view = 0x7f094090;
            public const int top_layout = 0x7f094091;
            public const int topDivider = 0x7f094092;
            public const int topRightImageView = 0x7f094093;
            public const int topRightTextView = 0x7f094094;
            public const int topRightView = 0x7f094095;
            public const int TopView = 0x7f094096;
            public const int tv_title = 0x7f094097;
            public const int typePlayerImageView = 0x7f094098;
            public const int valueTextView = 0x7f094099;
            public const int videonewscontent_top_lable = 0x7f09409a;
            public const int videoWebView = 0x7f09409b;
            public const int viewmodeTextView = 0x7f09409c;
            public const int viewPagerContentRecyclerView = 0x7f09409d;
            public const int vp_content = 0x7f09409e;
            public const int web_view = 0x7f09409f;
            public const int WinLineTitleImageView = 0x7f0940a0;
        }

        public partial class Layout
        {
            public const int banner_frame_item = 0x7f0b4000;
            public const int comment_vertical_item = 0x7f0b4001;
            public const int composition_tab_team_tab_content_item_layout = 0x7f0b4002;
            public const int composition_tab_team_tab_header_item_layout = 0x7f0b4003;
            public const int fragment_news = 0x7f0b4004;
            public const int fragment_news_contents_pages = 0x7f0b4005;
            public const int fragment_news_detail = 0x7f0b4006;
            public const int fragment_news_detail_content = 0x7f0b4007;
            public const int item_all_matches_statistic = 0x7f0b4008;
            public const int item_bottom_action_sheet_button = 0x7f0b4009;
            public const int item_composition_tab_field_vertical_line = 0x7f0b400a;
            public const int item_composition_tab_player = 0x7f0b400b;
            public const int item_composition_tab_team_player_field = 0x7f0b400c;
            public const int item_composition_team_player_view = 0x7f0b400d;
            public const int item_composition_team_tab_content_view = 0x7f0b400e;
            public const int item_composition_team_tab_header_view = 0x7f0b400f;
            public const int item_list_card_view = 0x7f0b4010;
            public const int item_match_composition_player_event = 0x7f0b4011;
            public const int item_match_composition_player_field_event = 0x7f0b4012;
            public const int item_media_meldabex_tv_video = 0x7f0b4013;
            public const int item_media_news = 0x7f0b4014;
            public const int item_media_podcasts_buttons = 0x7f0b4015;
            public const int item_media_podcasts_new_episode = 0x7f0b4016;
            public const int item_previous_match = 0x7f0b4017;
            public const int item_standing_live_tab_team = 0x7f0b4018;
            public const int item_statistic_group = 0x7f0b4019;
            public const int item_statistics = 0x7f0b401a;
            public const int item_team_form_item_view = 0x7f0b401b;
            public const int item_videonews_tag = 0x7f0b401c;
            public const int layout_item_match_button = 0x7f0b401d;
            public const int layout_item_media_podcasts_button = 0x7f0b401e;
            public const int layout_item_media_podcasts_new_episode = 0x7f0b401f;
            public const int loadmore_footer = 0x7f0b4020;
            public const int media_episode_fragment = 0x7f0b4021;
            public const int media_fragment = 0x7f0b4022;
            public const int media_podcast_button_item_view_holder = 0x7f0b4023;
            public const int media_podcast_timeline_item_view_holder = 0x7f0b4024;
            public const int nodata_news = 0x7f0b4025;
            public const int photonews = 0x7f0b4026;
            public const int photonewscontent = 0x7f0b4027;
            public const int photoviewer = 0x7f0b4028;
            public const int photoviewer_item = 0x7f0b4029;
            public const int videonews = 0x7f0b402a;
            public const int videonewscontent = 0x7f0b402b;
            public const int videonewscontent_header = 0x7f0b402c;
            public const int view_more_item = 0x7f0b402d;
        }

        public partial class Mipmap
        {
            public const int baseline_arrow_forward_black_24 = 0x7f0d4000;
            public const int baseline_arrow_forward_black_24_invert = 0x7f0d4001;
        }
    }
}
