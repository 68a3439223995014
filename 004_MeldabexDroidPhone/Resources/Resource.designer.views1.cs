// Android resource ids used by Views/Main, Matches, Tables, Team, CurrentMatch, TabBar and _base (ids 0x7fTT3000-0x7fTT3fff).

namespace Meldabex.Droid.Phone
{
    public partial class Resource
    {
        public partial class Animation
        {
            public const int cofe_animation = 0x7f013000;
            public const int cofe_animation_fast = 0x7f013001;
            public const int slide_top_enter = 0x7f013002;
            public const int slide_top_exit = 0x7f013003;
        }

        public partial class Boolean
        {
            public const int is_tablet = 0x7f033000;
            public const int IsLargeSize = 0x7f033001;
        }

        public partial class Color
        {
            public const int _000F87 = 0x7f053000;
            public const int _0088F7 = 0x7f053001;
            public const int _08125D = 0x7f053002;
            public const int _0ED1E2 = 0x7f053003;
            public const int _6DACE0 = 0x7f053004;
            public const int _86FFFA = 0x7f053005;
            public const int text_blue = 0x7f053006;
        }

        public partial class Id
        {
            public const int adfoxFrameControl = 0x7f093000;
            public const int allNews = 0x7f093001;
            public const int appBarLayout = 0x7f093002;
            public const int backView = 0x7f093003;
            public const int bestPlayers = 0x7f093004;
            public const int bestPlayers_tabLayout = 0x7f093005;
            public const int biography = 0x7f093006;
            public const int bottomCorners = 0x7f093007;
            public const int btnReply = 0x7f093008;
            public const int championshipNameTextView = 0x7f093009;
            public const int divider = 0x7f09300a;
            public const int doneButton = 0x7f09300b;
            public const int eventsRecyclerView = 0x7f09300c;
            public const int firstCoefTextView = 0x7f09300d;
            public const int firstKoef = 0x7f09300e;
            public const int firstTopRightTextView = 0x7f09300f;
            public const int freebetConstraintLayout = 0x7f093010;
            public const int headerBottomLineView = 0x7f093011;
            public const int headerView = 0x7f093012;
            public const int headerViewConstraintLayout = 0x7f093013;
            public const int headerViewFirstTopRightTextView = 0x7f093014;
            public const int headerViewHomeTeamLogobackgroundImageView = 0x7f093015;
            public const int headerViewHomeTeamLogoImageView = 0x7f093016;
            public const int headerViewHomeTeamScoreTextView = 0x7f093017;
            public const int headerViewNowIndicatorImageView = 0x7f093018;
            public const int headerViewOnTheRoadTeamLogobackgroundImageView = 0x7f093019;
            public const int headerViewOnTheRoadTeamLogoImageView = 0x7f09301a;
            public const int headerViewOnTheRoadTeamScoreTextView = 0x7f09301b;
            public const int headerViewScorePanel = 0x7f09301c;
            public const int headerViewSecondTopRightTextView = 0x7f09301d;
            public const int homeTeamGoalsRecyclerView = 0x7f09301e;
            public const int homeTeamLogobackgroundImageView = 0x7f09301f;
            public const int homeTeamLogoImageView = 0x7f093020;
            public const int homeTeamNameTextView = 0x7f093021;
            public const int iconLogoWinline = 0x7f093022;
            public const int layout_away = 0x7f093023;
            public const int layout_home = 0x7f093024;
            public const int layout_tabs = 0x7f093025;
            public const int layoutOverlay = 0x7f093026;
            public const int loadingBackgroundView = 0x7f093027;
            public const int main_view_pager = 0x7f093028;
            public const int match_loadingView = 0x7f093029;
            public const int matchesSchedule = 0x7f09302a;
            public const int matchSlider = 0x7f09302b;
            public const int matchSliderLayout = 0x7f09302c;
            public const int matchSliderProgress = 0x7f09302d;
            public const int meldabexTV = 0x7f09302e;
            public const int middleCoefTextView = 0x7f09302f;
            public const int news = 0x7f093030;
            public const int nowIndicatorImageView = 0x7f093031;
            public const int onTheRoadTeamGoalsRecyclerView = 0x7f093032;
            public const int onTheRoadTeamLogobackgroundImageView = 0x7f093033;
            public const int onTheRoadTeamLogoImageView = 0x7f093034;
            public const int onTheRoadTeamNameTextView = 0x7f093035;
            public const int picker_home = 0x7f093036;
            public const int picker_onTheRoad = 0x7f093037;
            public const int recyclerAchievements = 0x7f093038;
            public const int scrollView = 0x7f093039;
            public const int secondKoef = 0x7f09303a;
            public const int secondTopRightTextView = 0x7f09303b;
            public const int shareView = 0x7f09303c;
            public const int showMatchConstraintLayout = 0x7f09303d;
            public const int showMatchConstraintLayoutFrame = 0x7f09303e;
            public const int showMatchTextView = 0x7f09303f;
            public const int slideIndicator = 0x7f093040;
            public const int slidePager = 0x7f093041;
            public const int slidingTabsView = 0x7f093042;
            public const int swiperefreshlayout = 0x7f093043;
            public const int tabLayout = 0x7f093044;
            public const int tables = 0x7f093045;
            public const int tables_tabLayout = 0x7f093046;
            public const int text_header = 0x7f093047;
            public const int text_header_away = 0x7f093048;
            public const int thirdCoefTextView = 0x7f093049;
            public const int thirdKoef = 0x7f09304a;
            public const int this_recyclerview = 0x7f09304b;
            public const int titles = 0x7f09304c;
            public const int titNews = 0x7f09304d;
            public const int topContainer = 0x7f09304e;
            public const int topCorners = 0x7f09304f;
            public const int topSpaceOverlay = 0x7f093050;
            public const int tourNameTextView = 0x7f093051;
            public const int viewBottomDeviderLine = 0x7f093052;
            public const int winline_constraintLayout = 0x7f093053;
            public const int winlineTextView = 0x7f093054;
        }

        public partial class Layout
        {
            public const int activity_match = 0x7f0b3000;
            public const int fragment_match_team = 0x7f0b3001;
            public const int fragment_match_totalizator = 0x7f0b3002;
            public const int fragment_person = 0x7f0b3003;
            public const int fragment_team = 0x7f0b3004;
            public const int h_contenthost_tables_footer = 0x7f0b3005;
            public const int h_contenthost_tables_list_body = 0x7f0b3006;
            public const int h_contenthost_tables_list_header = 0x7f0b3007;
            public const int h_contenthost_tables_list_row = 0x7f0b3008;
            public const int item_banner = 0x7f0b3009;
            public const int item_closest_match_after_game = 0x7f0b300a;
            public const int item_closest_match_before_game = 0x7f0b300b;
            public const int item_closest_match_in_game = 0x7f0b300c;
            public const int item_group = 0x7f0b300d;
            public const int item_group_header = 0x7f0b300e;
            public const int item_match_composition_tab = 0x7f0b300f;
            public const int item_match_goals_right = 0x7f0b3010;
            public const int item_match_live_tab = 0x7f0b3011;
            public const int item_match_statistics_tab = 0x7f0b3012;
            public const int item_match_tab = 0x7f0b3013;
            public const int item_matches_schedule = 0x7f0b3014;
            public const int item_matchinfo_event = 0x7f0b3015;
            public const int item_matchinfo_event_photo = 0x7f0b3016;
            public const int item_overUnder_page = 0x7f0b3017;
            public const int item_person_page_info = 0x7f0b3018;
            public const int item_person_page_info_achievement = 0x7f0b3019;
            public const int item_person_page_info_achievements = 0x7f0b301a;
            public const int item_person_page_info_biography = 0x7f0b301b;
            public const int item_person_page_info_news = 0x7f0b301c;
            public const int item_person_page_info_parameters = 0x7f0b301d;
            public const int item_person_page_media = 0x7f0b301e;
            public const int item_person_page_stats = 0x7f0b301f;
            public const int item_person_page_stats_body_segment = 0x7f0b3020;
            public const int item_person_page_stats_header_segment = 0x7f0b3021;
            public const int item_scorer_page = 0x7f0b3022;
            public const int item_table_title = 0x7f0b3023;
            public const int item_team = 0x7f0b3024;
            public const int item_team_horizontal_fragment_info = 0x7f0b3025;
            public const int item_team_horizontal_fragment_staff = 0x7f0b3026;
            public const int item_team_list = 0x7f0b3027;
            public const int item_team_list_away = 0x7f0b3028;
            public const int item_team_player = 0x7f0b3029;
            public const int item_tournament_table = 0x7f0b302a;
            public const int MatchCardEventItemView = 0x7f0b302b;
            public const int MeldabexGoalCardEventItemView = 0x7f0b302c;
            public const int page_main = 0x7f0b302d;
            public const int tables = 0x7f0b302e;
            public const int TeamCardEventItemView = 0x7f0b302f;
        }
    }
}
