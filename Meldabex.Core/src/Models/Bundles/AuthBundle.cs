namespace Meldabex.Core.Models.Bundles
{
    /// <summary>
    /// Модель авторизации для перехода
    /// </summary>
    public class AuthBundle : BaseBundle
    {
        /// <summary>
        /// Конструктор
        /// </summary>
        public AuthBundle() { }

        /// <summary>
        /// Конструктор
        /// </summary>
        /// <param name="navigationType">Стиль навигации</param>
        public AuthBundle(NavigationType navigationType) : base(navigationType) { }
    }
}
