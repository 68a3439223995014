// Android resource ids read by the last views (issues 9-11, second half) and the message row
// holder (Controls/MessageHolder): 0x7f, the type, entries from 0x7000.

namespace Meldabex.Droid.Phone
{
    public partial class Resource
    {
        public partial class Id
        {
            public const int contentTextView = 0x7f097000;
            public const int messageContentView = 0x7f097001;
            public const int messageLeftActionsView = 0x7f097002;
            public const int messageScrollView = 0x7f097003;
        }

        public partial class Layout
        {
            public const int item_comment = 0x7f0b7000;
        }
    }
}
