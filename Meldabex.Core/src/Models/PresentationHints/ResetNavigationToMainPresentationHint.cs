using MvvmCross.ViewModels;

namespace Meldabex.Core.Models.PresentationHints
{
    /// <summary>
    /// Подсказка сброса навигации на главную 
    /// </summary>
    public class ResetNavigationToMainPresentationHint : MvxPresentationHint
    {
        /// <summary>
        /// Конструктор
        /// </summary>
        public ResetNavigationToMainPresentationHint() : base((MvxBundle)null) { }
    }
}
