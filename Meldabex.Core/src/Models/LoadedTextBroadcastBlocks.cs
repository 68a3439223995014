using System.Collections.Generic;
using System.Linq;
using Meldabex.Core.ViewModels.Matches.Match.Sections.Info.Items;

namespace Meldabex.Core.Models
{
    /// <summary>
    /// Модель загруженных блоков по матчу
    /// </summary>
    public class LoadedTextBroadcastBlocks
    {
        /// <summary>
        /// Пустая модель
        /// </summary>
        /// <returns>Модель</returns>
        public static LoadedTextBroadcastBlocks Empty()
            => new LoadedTextBroadcastBlocks { InGameTextBroadcastBlocks = Enumerable.Empty<EventItemViewModel>(), BeforeTextBroadcastBlocks = Enumerable.Empty<EventItemViewModel>(), AfterTextBroadcastBlocks = Enumerable.Empty<EventItemViewModel>() };

        /// <summary>
        /// Блоки трансляций матчей во время матча
        /// </summary>
        public IEnumerable<EventItemViewModel> InGameTextBroadcastBlocks { get; set; }

        /// <summary>
        /// Блоки трансляций матчей до матча
        /// </summary>
        public IEnumerable<EventItemViewModel> BeforeTextBroadcastBlocks { get; set; }

        /// <summary>
        /// Блоки трансляций матчей после матча
        /// </summary>
        public IEnumerable<EventItemViewModel> AfterTextBroadcastBlocks { get; set; }
    }
}
