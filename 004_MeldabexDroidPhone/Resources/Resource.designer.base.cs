// Android resource ids read by Base, Controls, Listeners, Extensions, Helpers and Enums
// (issue 9a): 0x7f, the type, entries from 0x1000.

namespace Meldabex.Droid.Phone
{
    public partial class Resource
    {
        public partial class Attribute
        {
            public const int aspect = 0x7f041000;
        }

        public partial class Color
        {
            public const int colorButton = 0x7f051000;
            public const int colorCrimson = 0x7f051001;
            public const int colorIconGray = 0x7f051002;
            public const int grayD = 0x7f051003;
            public const int orange = 0x7f051004;
        }

        public partial class Id
        {
            public const int recycleViewHeader = 0x7f091000;
            public const int recyclerViewContent = 0x7f091001;
            public const int pageCalendarView = 0x7f091002;
        }

        public partial class Layout
        {
            public const int sliding_tabs_view = 0x7f0b1000;
        }

        public partial class Styleable
        {
            /// <summary>Attributes of AspectRelativeLayout: app:aspect (index 0), the width-to-height ratio.</summary>
            public static int[] AspectRelativeLayout = new int[] { Attribute.aspect };

            public const int AspectRelativeLayout_aspect = 0;
        }
    }
}
