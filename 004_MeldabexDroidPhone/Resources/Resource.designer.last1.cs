// Android resource ids read by the last views (issues 9-11, first half: the match centre's tab
// holders, the old match socials page): 0x7f, the type, entries from 0x6000.

namespace Meldabex.Droid.Phone
{
    public partial class Resource
    {
        public partial class Id
        {
            public const int rvList = 0x7f096000;
        }

        public partial class Layout
        {
            public const int item_composition_teams_section = 0x7f0b6000;
            public const int item_event_goal_meldabex_live_tab = 0x7f0b6001;
            public const int item_event_live_tab = 0x7f0b6002;
            public const int item_event_live_tab_timeout = 0x7f0b6003;
            public const int item_event_social_network_live_tab = 0x7f0b6004;
            public const int item_history_matches_section = 0x7f0b6005;
            public const int item_news_live_tab = 0x7f0b6006;
            public const int item_standings_live_tab = 0x7f0b6007;
            public const int item_statistics_section = 0x7f0b6008;
            public const int item_team_form_section = 0x7f0b6009;
            public const int MatchSocial_AdFox_Comment_Item = 0x7f0b600a;
            public const int MatchSocial_AdFox_Live_Item = 0x7f0b600b;
            public const int MatchSocial_AdFox_News_Item = 0x7f0b600c;
            public const int Matches_Match_Socials_Page_Socials_Fragment = 0x7f0b600d;
        }
    }
}
