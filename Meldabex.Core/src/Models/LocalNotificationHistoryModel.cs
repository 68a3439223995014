using Realms;

namespace Meldabex.Core.Models
{
	/// <summary>
	/// Модель базы данных локальных оповещений
	/// </summary>
	public class LocalNotificationHistoryModel : RealmObject
	{
		/// <summary>
		/// Ключ таблицы
		/// </summary>
		[PrimaryKey]
		public string Id { get; set; }
	}
}
