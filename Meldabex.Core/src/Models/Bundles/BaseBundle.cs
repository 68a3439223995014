namespace Meldabex.Core.Models.Bundles
{
	using System.Collections.Generic;
	using Newtonsoft.Json;
	using Meldabex.Core.Attributes;
	using MvvmCross.ViewModels;

	/// <summary>
	/// Модель для перехода
	/// </summary>
	public class BaseBundle : MvxBundle
	{
		/// <summary>
		/// Стиль навигации
		/// </summary>
		[DeeplinkProperty("navigationType")]
		public NavigationType NavigationType { get; set; }

		/// <summary>
		/// Конструктор
		/// </summary>
		public BaseBundle() { }

		/// <summary>
		/// Конструктор
		/// </summary>
		/// <param name="navigationType">Тип навигации</param>
		public BaseBundle(NavigationType navigationType) : this(navigationType, new Dictionary<string, string>()) { }

		/// <summary>
		/// Конструктор
		/// </summary>
		/// <param name="dictionary">Словарь</param>
		public BaseBundle(Dictionary<string, string> dictionary) : this(NavigationType.None, dictionary) { }

		/// <summary>
		/// Конструктор
		/// </summary>
		/// <param name="navigationType">Тип навигации</param>
		/// <param name="dictionary">Словарь</param>
		public BaseBundle(NavigationType navigationType, Dictionary<string, string> dictionary)
			: base(new Dictionary<string, string>(dictionary) { { "NavigationType", ((int)navigationType).ToString() } })
		{
		}

		/// <summary>
		/// Сериализовать объект
		/// </summary>
		/// <param name="obj">Объект</param>
		/// <returns>Строка</returns>
		protected static string SerializeObject(object obj)
		{
			// Any serializer failure is swallowed and yields an empty string, so a failed
			// serialization looks like an object that produced no text; check for empty before
			// storing it.
			try
			{
				return JsonConvert.SerializeObject(obj);
			}
			catch
			{
				return string.Empty;
			}
		}

		/// <summary>
		/// Десериализовать объект
		/// </summary>
		/// <typeparam name="T">Тип объекта</typeparam>
		/// <param name="obj">Строка</param>
		/// <returns>Объект</returns>
		protected static T DeserializeObject<T>(string obj)
		{
			// Malformed or otherwise failing input never throws here. The result is default(T)
			// instead, which is null for reference types and zero-valued for structs, so callers
			// must check it.
			try
			{
				return JsonConvert.DeserializeObject<T>(obj);
			}
			catch
			{
				return default(T);
			}
		}
	}
}
