/*
 * Holds the string pieces of the app's deeplinks: the URL scheme, path names and query parameter
 * names.
 */
namespace Meldabex.Core
{
    public class DeeplinksConst
    {
        public const string URL_SCHEME = "fczenit";
        public const string ACTIVATE_URL = "activate";

        public const string ACTIVATE_URL_CODE_PARAM = "code";
        public const string ACTIVATE_URL_TYPE_PARAM = "type";
        /// <summary>
        /// Values of the type parameter: "0" marks an email activation, "1" a phone one.
        /// </summary>
        public const string ACTIVATE_URL_TYPE_EMAIL = "0";
        public const string ACTIVATE_URL_TYPE_PHONE = "1";

        public const string NEWS_URL = "news";
        public const string MATCH_URL = "match";
        public const string MATCHES_STATE_URL = "matchesState";
        public const string ID_PARAM = "id";
    }
}
