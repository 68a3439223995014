using System.Xml.Serialization;
using Newtonsoft.Json;

namespace ConnectionBase
{
    /// <summary>
    /// Media type format.
    /// </summary>
    public enum MediaTypeFormat
    {
        /// <summary>
        /// JSON
        /// </summary>
        Json,

        /// <summary>
        /// XML
        /// </summary>
        Xml
    }

}
