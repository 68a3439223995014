// Android resource ids of this app (Resources/), as aapt numbers them: 0x7f, the type, the
// entry. Written from the res files of this step; later steps add their resources to the
// partial classes below.

namespace Meldabex.Droid.Phone
{
    public partial class Resource
    {
        public partial class Animation
        {
            public const int back_in = 0x7f010000;
            public const int diagonal_back_exit_container = 0x7f010001;
            public const int diagonal_next_fragment_enter_container = 0x7f010002;
            public const int fade_in_fast = 0x7f010003;
            public const int fade_out_fast = 0x7f010004;
            public const int forward_out = 0x7f010005;
            public const int modal_back_out = 0x7f010006;
            public const int modal_forward_in = 0x7f010007;
            public const int slide_in_bottom = 0x7f010008;
            public const int slide_out_bottom = 0x7f010009;
        }

        public partial class Boolean
        {
            public const int isTablet = 0x7f030000;
        }

        public partial class Drawable
        {
            public const int back = 0x7f070000;
            public const int backflag = 0x7f070001;
            public const int ic_notify = 0x7f070002;
            public const int push_notification = 0x7f070003;
        }

        public partial class Id
        {
            public const int CloseButton = 0x7f090000;
            public const int content_frame = 0x7f090001;
            public const int meldabex_dialog_close_button = 0x7f090002;
            public const int meldabex_dialog_container = 0x7f090003;
            public const int meldabex_dialog_content = 0x7f090004;
            public const int meldabex_dialog_message = 0x7f090005;
            public const int meldabex_dialog_negative_button = 0x7f090006;
            public const int meldabex_dialog_positive_button = 0x7f090007;
            public const int picker = 0x7f090008;
            public const int recyclerView = 0x7f090009;
            public const int tabView = 0x7f09000a;
            public const int toolbar = 0x7f09000b;
            public const int viewOverlay = 0x7f09000c;
            public const int viewOverlayDoneButton = 0x7f09000d;
            public const int viewOverlayTopSpace = 0x7f09000e;
            public const int viewpager = 0x7f09000f;
        }

        public partial class Layout
        {
            public const int activity_tabbar = 0x7f0b0000;
            public const int fragment_current_match = 0x7f0b0001;
            public const int meldabex_dialog = 0x7f0b0002;
            public const int quiz = 0x7f0b0003;
            public const int quiz_page_viewmodel_images_page = 0x7f0b0004;
            public const int quiz_page_viewmodel_text_image_page = 0x7f0b0005;
            public const int quiz_page_viewmodel_video_page = 0x7f0b0006;
            public const int startbanner = 0x7f0b0007;
            public const int TeamVotePlayers_Fragment = 0x7f0b0008;
        }

        public partial class String
        {
            public const int app_name = 0x7f0f0000;
        }

        public partial class Style
        {
            public const int DialogMeldabex = 0x7f100000;
        }
    }
}
