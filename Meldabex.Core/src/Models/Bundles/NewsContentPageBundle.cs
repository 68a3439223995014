namespace Meldabex.Core.Models.Bundles
{
	using System.Collections.Generic;
	using Newtonsoft.Json;
	using Meldabex.API.Models;
	using Meldabex.Core.Attributes;

	/// <summary>
	/// Модель содержимого страницы новости для перехода
	/// </summary>
	public class NewsContentPageBundle : BaseBundle
	{
		/// <summary>
		/// Строка текущей новости
		/// </summary>
		public string CurrentNewsModelString { get; set; }

		/// <summary>
		/// Текущая новость
		/// </summary>
		public News CurrentModel => string.IsNullOrEmpty(this.CurrentNewsModelString)
					? null
					: JsonConvert.DeserializeObject<News>(this.CurrentNewsModelString);

		/// <summary>
		/// Идентификатор новости
		/// </summary>
		[DeeplinkProperty("id")]
		public string NewsID { get; set; }

		/// <summary>
		/// Конструктор
		/// </summary>
		public NewsContentPageBundle()
			: base()
		{
		}

		/// <summary>
		/// Конструктор
		/// </summary>
		/// <param name="currentNews">Текущая новость</param>
		/// <param name="navigationType">Тип навигации</param>
		public NewsContentPageBundle(News currentNews, NavigationType navigationType)
			: base(navigationType, new Dictionary<string, string> { { "CurrentNewsModelString", JsonConvert.SerializeObject(currentNews) } })
		{
		}
	}
}
