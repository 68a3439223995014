namespace Meldabex.Core.Models.Bundles
{
    using System.Collections.Generic;
    using Newtonsoft.Json;
    using Meldabex.API.Models;
    using Meldabex.Core.ViewModels.Cabinet.Settings;

    /// <summary>
    /// Перелейт редактирования профиля бандл
    /// </summary>
    public class EditProfileBundle : BaseBundle
    {
        /// <summary>
        /// Тип данных строка
        /// </summary>
        public string EditProfileDataTypeString { get; set; }

        /// <summary>
        /// Данные профиля строка
        /// </summary>
        public string EditProfileUserString { get; set; }

        /// <summary>
        /// Тип данных персональных данных
        /// </summary>
        public PersonalDataTypes DataType => (PersonalDataTypes)System.Enum.Parse(typeof(PersonalDataTypes), EditProfileDataTypeString);

        /// <summary>
        /// Данные профиля
        /// </summary>
        public User User => string.IsNullOrEmpty(EditProfileUserString) ? null : JsonConvert.DeserializeObject<User>(EditProfileUserString);

        /// <summary>
        /// Конструктор
        /// </summary>
        public EditProfileBundle()
            : base()
        {
        }

        /// <summary>
        /// Конструктор
        /// </summary>
        /// <param name="dataType">Тип данных</param>
        /// <param name="user">Данные профиля</param>
        /// <param name="navigationType">Тип навигации</param>
        public EditProfileBundle(PersonalDataTypes dataType, User user, NavigationType navigationType)
            : base(navigationType, new Dictionary<string, string> { { "EditProfileDataTypeString", dataType.ToString() }, { "EditProfileUserString", JsonConvert.SerializeObject(user) } })
        {
        }
    }
}
