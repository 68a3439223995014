namespace Meldabex.Core.Models.Bundles
{
	using System.Collections.Generic;
	using Newtonsoft.Json;
	using Meldabex.API.Models;

	/// <summary>
	/// Модель содержимого страниц новости для перехода
	/// </summary>
	public class NewsContentPagesBundle : BaseBundle
	{
		/// <summary>
		/// Строка текущей модели новости
		/// </summary>
		public string CurrentNewsModelString { get; set; }

		/// <summary>
		/// Строчка моделей новостей
		/// </summary>
		public string NewsModelsString { get; set; }

		/// <summary>
		/// Строчка идентификатора категории
		/// </summary>
		public string CategoryID { get; set; }

		/// <summary>
		/// Текущая новость
		/// </summary>
		public News CurrentModel => string.IsNullOrEmpty(this.CurrentNewsModelString)
					? new News()
					: JsonConvert.DeserializeObject<News>(this.CurrentNewsModelString);

		/// <summary>
		/// Модели новостей
		/// </summary>
		public List<News> Models => string.IsNullOrEmpty(this.NewsModelsString)
					? new List<News>()
					: JsonConvert.DeserializeObject<List<News>>(this.NewsModelsString);

		/// <summary>
		/// Конструктор
		/// </summary>
		public NewsContentPagesBundle()
			: base()
		{
		}

		/// <summary>
		/// Конструктор
		/// </summary>
		/// <param name="categoryId">Идентификатор категории</param>
		/// <param name="currentNews">Текущая новость</param>
		/// <param name="news">Список новостей</param>
		public NewsContentPagesBundle(string categoryId, News currentNews, List<News> news)
			: base(
				  new Dictionary<string, string>
				  {
					  { "CategoryID", categoryId },
					  { "CurrentNewsModelString", JsonConvert.SerializeObject(currentNews) },
					  { "NewsModelsString", JsonConvert.SerializeObject(news) }
				  })
		{
		}
	}
}
