using System.Collections.Generic;
using System.Linq;
using Meldabex.Core.ViewModels._base;

namespace Meldabex.Core.Models
{
    /// <summary>
    /// Модель загруженных матчей
    /// </summary>
    public class LoadedMatchNewsBlocks
    {
        /// <summary>
        /// Пустая модель
        /// </summary>
        /// <returns>Модель</returns>
        public static LoadedMatchNewsBlocks Empty()
            => new LoadedMatchNewsBlocks { MainMatchNewsBlocks = Enumerable.Empty<BaseViewModel>(), AfterMatchNewsBlocks = Enumerable.Empty<BaseViewModel>() };

        /// <summary>
        /// Блоки матчей
        /// </summary>
        public IEnumerable<BaseViewModel> MainMatchNewsBlocks { get; set; }

        /// <summary>
        /// После блоки матчей
        /// </summary>
        public IEnumerable<BaseViewModel> AfterMatchNewsBlocks { get; set; }
    }
}
