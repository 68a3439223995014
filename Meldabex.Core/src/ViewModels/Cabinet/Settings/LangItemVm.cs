namespace Meldabex.Core.ViewModels.Cabinet.Settings
{
    using System.Globalization;

    /// <summary>
    /// One language of the language picker, built from a culture name such as "ru-RU".
    /// </summary>
    public class LangItemVm
    {
        public CultureInfo Culture { get; }

        /// <summary>
        /// The language's own name, e.g. "Русский" or "English".
        /// </summary>
        public string Name => Culture.Parent.NativeName.ToFirstCharUppercase();

        public LangItemVm(string cultureName)
        {
            Culture = new CultureInfo(cultureName);
        }
    }
}
