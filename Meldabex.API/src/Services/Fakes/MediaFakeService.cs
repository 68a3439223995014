/*
 * Serves fixed photo and video news data through the IMediaService methods. Each method first
 * awaits a Task.Delay of 300 or 500 milliseconds and then returns hard-coded objects, and no
 * returned value depends on the ID, category, offset, count or token arguments. Category lists and
 * content objects are built anew on every call. The two news lists are instance fields, built once
 * when the service is constructed, and each category query hands back one of them by reference. No
 * call order is required, and those two lists are the only state the instance holds.
 */
using System;
using System.Collections.Generic;
using System.Threading.Tasks;
using System.Threading;

using Meldabex.API.Models;

namespace Meldabex.API.Services.Fakes
{
    /// <summary>
    /// The two list fields are filled by field initializers, so their DateTimeOffset.Now values are
    /// read once, when the instance is constructed, and not on each call. Because every list query
    /// returns the same list object, a caller that sorts it in place, removes items or adds items
    /// changes what later calls on the same instance return. A caller that needs an independent
    /// list has to copy it first.
    /// </summary>
    public class MediaFakeService : IMediaService
    {
        /// <summary>
        /// Returns seven categories with IDs "1" through "7", in the order the entries are listed,
        /// with Tab holding each label. A new list is allocated on every call, so a caller may
        /// change the result without affecting later calls. LoadVideoNewsCategories returns the
        /// same seven entries.
        /// </summary>
        public async Task<List<Category>> LoadPhotoNewsCategories(CancellationToken token)
        {
            // The token is not passed to Task.Delay, so the call always waits the full 300
            // milliseconds and returns data whatever state the token is in; the other methods
            // delay the same way.
            await Task.Delay(300);

            // IDs are strings, so anything matching against them must compare text, for example
            // "1" rather than the integer 1.
            return new List<Category>()
            {
                new Category() { ID = "1", Tab = "Все новости" },
                new Category() { ID = "2", Tab = "Зенит" },
                new Category() { ID = "3", Tab = "Зенит-2" },
                new Category() { ID = "4", Tab = "Академия" },
                new Category() { ID = "5", Tab = "Клуб" },
                new Category() { ID = "6", Tab = "Дайджест" },
                new Category() { ID = "7", Tab = "Блоги" },
            };
        }

        /// <summary>
        /// Returns the same content for every newsId, including null or an ID that appears in no
        /// list: a description, two tags and eight photos. The first tag sets only Url and the
        /// second sets only Deeplink, so the result holds one tag of each kind.
        /// </summary>
        public async Task<PhotoNewsContent> LoadPhotoNewsContent(string newsId, CancellationToken cancellationToken)
        {
            await Task.Delay(300);

            // The object and its Tags and Photos lists are created per call, so a caller's changes
            // to them do not carry into the next call.
            return new PhotoNewsContent()
            {
                Author = "Олег Смирнов",
				Description = "19 мая 2015. Россия, Санкт-Петербург, стадион «Петровский». Автограф-сессия с вратарём ФК «Зенит» Юрием Лодыгиным (на снимке справа).",
				Tags = new List<Tag>()
                {
					new Tag() { Title = "Юрий Лодыгин", Url = "http://club-site.example/news/2017-05-12-putevoditel-po-krylyam-sovetov-yubiley-borba-za-vyzhivanie-vizit-leningrada-i-drugie-fakty.htm" },
					new Tag() { Title = "Юрий Лодыгин", Deeplink = "photoNews://id=1" },
				},
				Photos = new List<Image>()
                {
					new Image() { ImageUrl = "https://scontent.cdninstagram.com/t51.2885-15/e35/18299341_2140531466173368_6262856044704169984_n.jpg" },
					new Image() { ImageUrl = "http://pic4.club-site.example/upload/resize_cache/iblock/9ef/820_1300_0/9ef29666fd343ca9abb22d04208d41ef.jpg?6203f6e3e4e32511693e892774e59898" },
					new Image() { ImageUrl = "http://pic5.club-site.example/upload/resize_cache/iblock/c1b/820_1300_0/c1baa6c7be7d41458893e3d4a0945837.jpg?b8b55cd7ee27da6ea4bb61faee2b1f19" },
					new Image() { ImageUrl = "http://pic3.club-site.example/upload/resize_cache/iblock/616/820_1300_0/616676deffe74d1020cf367f8d060ad8.jpg?c98f83deaff992c8ccf3cffa7f9e6bf6" },
					new Image() { ImageUrl = "http://pic5.club-site.example/upload/resize_cache/iblock/c2d/820_1300_0/c2d4a52440ac2bd246dc1a1978d73ce5.jpg?d912ba45988f3d7661d92ad28579e937" },
					new Image() { ImageUrl = "http://pic5.club-site.example/upload/resize_cache/iblock/b51/820_1300_0/b510fbfbc47e9f55f8fb00838df5331b.jpg?aceaf1de91b124d895dcbe244ac36116" },
					new Image() { ImageUrl = "http://pic4.club-site.example/upload/resize_cache/iblock/247/820_1300_0/2471bb34c4e858a275f3972109fdede0.jpg?f05de142acd27ed8754a2586886d0099" },
					new Image() { ImageUrl = "http://pic1.club-site.example/upload/resize_cache/iblock/c17/820_1300_0/c17991e827b90fa1e6cd450266dde03c.jpg?8c597935953629ad6233dbf82d4a2080" },
				}
            };
        }

        /// <summary>
        /// Always describes the item with ID "9", whatever newsId is passed. Its title, category,
        /// preview URL and author match entry "9" in _photoNews, but its counters differ: 1000
        /// views and 22 comments here, against 43 views and 126 comments in the list. The Photos
        /// list holds the same eight URLs as LoadPhotoNewsContent, in the same order.
        /// </summary>
        public async Task<PhotoNewsFullContent> LoadPhotoNewsFullContent(string newsId, CancellationToken cancellationToken)
        {
            await Task.Delay(300);

            // PublicationDate is computed when the call runs, so it always falls exactly four days
            // before the call. Entry "9" in the list is four days before construction instead. If
            // the service was built an hour before this call, the two dates differ by that hour.
            return new PhotoNewsFullContent()
            {
                ID = "9",
				Type = NewsType.Photo,
				PublicationDate = DateTimeOffset.Now.AddDays(-4),
				CategoryName = "Болельщики",
				Title = "27 лучших фотографий болельщиц на матче #ЗенитТерек",
				PreviewPhotoUrl = "https://scontent.cdninstagram.com/t51.2885-15/e35/18299341_2140531466173368_6262856044704169984_n.jpg",
				Author = "Павел Орлов",
				ViewsCount = 1000,
				CommentsCount = 22,
                Description = "19 мая 2015. Россия, Санкт-Петербург, стадион «Петровский». Автограф-сессия с вратарём ФК «Зенит» Юрием Лодыгиным (на снимке справа).",
                Tags = new List<Tag>()
                {
                    new Tag() { Title = "Юрий Лодыгин", Url = "http://club-site.example/news/2017-05-12-putevoditel-po-krylyam-sovetov-yubiley-borba-za-vyzhivanie-vizit-leningrada-i-drugie-fakty.htm" },
                    new Tag() { Title = "Юрий Лодыгин", Deeplink = "photoNews://id=1" },
                },
                Photos = new List<Image>()
                {
                    new Image() { ImageUrl = "https://scontent.cdninstagram.com/t51.2885-15/e35/18299341_2140531466173368_6262856044704169984_n.jpg" },
					new Image() { ImageUrl = "http://pic4.club-site.example/upload/resize_cache/iblock/9ef/820_1300_0/9ef29666fd343ca9abb22d04208d41ef.jpg?6203f6e3e4e32511693e892774e59898" },
					new Image() { ImageUrl = "http://pic5.club-site.example/upload/resize_cache/iblock/c1b/820_1300_0/c1baa6c7be7d41458893e3d4a0945837.jpg?b8b55cd7ee27da6ea4bb61faee2b1f19" },
					new Image() { ImageUrl = "http://pic3.club-site.example/upload/resize_cache/iblock/616/820_1300_0/616676deffe74d1020cf367f8d060ad8.jpg?c98f83deaff992c8ccf3cffa7f9e6bf6" },
					new Image() { ImageUrl = "http://pic5.club-site.example/upload/resize_cache/iblock/c2d/820_1300_0/c2d4a52440ac2bd246dc1a1978d73ce5.jpg?d912ba45988f3d7661d92ad28579e937" },
					new Image() { ImageUrl = "http://pic5.club-site.example/upload/resize_cache/iblock/b51/820_1300_0/b510fbfbc47e9f55f8fb00838df5331b.jpg?aceaf1de91b124d895dcbe244ac36116" },
					new Image() { ImageUrl = "http://pic4.club-site.example/upload/resize_cache/iblock/247/820_1300_0/2471bb34c4e858a275f3972109fdede0.jpg?f05de142acd27ed8754a2586886d0099" },
					new Image() { ImageUrl = "http://pic1.club-site.example/upload/resize_cache/iblock/c17/820_1300_0/c17991e827b90fa1e6cd450266dde03c.jpg?8c597935953629ad6233dbf82d4a2080" },
                }
            };
        }

        /// <summary>
        /// Ten entries with IDs "1" to "10", ordered newest first by their date offsets: now, 28
        /// minutes ago, 2 hours ago, 1 day ago, 2 days ago for IDs "5" to "8", 4 days ago and 5
        /// days ago. The dates are fixed at construction. If the instance is built at 12:00, entry
        /// "2" reads 11:32 on every later call, even hours afterwards.
        /// </summary>
        List<PhotoNews> _photoNews = new List<PhotoNews>()
        {
            new PhotoNews()
            {
                // Every entry sets the same eight properties. Some entries share a preview URL:
                // "1" and "2" use one image, and "3" and "5" use another. Only "1" to "4" differ
                // from the repeated 126 comments and 43 views used by "4" to "10".
                ID = "1",
				Type = NewsType.Photo,
				PublicationDate = DateTimeOffset.Now,
				CategoryName = "Команда",
                Title = "«Зенит» отправился в Самару",
				PreviewPhotoUrl = "http://pic4.club-site.example/upload/resize_cache/iblock/9ef/820_1300_0/9ef29666fd343ca9abb22d04208d41ef.jpg?6203f6e3e4e32511693e892774e59898",
				Author = "Олег Смирнов",
				CommentsCount = 5,
				ViewsCount = 100,
            },
            new PhotoNews()
            {
                ID = "2",
				Type = NewsType.Photo,
				PublicationDate = DateTimeOffset.Now.AddMinutes(-28),
				CategoryName = "Дайджест",
                Title = "Исторические матчи «Зенита», 1960-е годы: беспорядки на матче с «Араратом»",
				PreviewPhotoUrl = "http://pic4.club-site.example/upload/resize_cache/iblock/9ef/820_1300_0/9ef29666fd343ca9abb22d04208d41ef.jpg?6203f6e3e4e32511693e892774e59898",
				Author = "Павел Орлов",
				CommentsCount = 0,
				ViewsCount = 399,
            },
            new PhotoNews()
            {
                ID = "3",
				Type = NewsType.Photo,
				PublicationDate = DateTimeOffset.Now.AddHours(-2),
				CategoryName = "Дайджест",
                Title = "Путеводитель по «Крыльям Советов»: юбилей, борьба за выживание, визит «Ленинграда» и другие факты",
				PreviewPhotoUrl = "http://pic5.club-site.example/upload/resize_cache/iblock/c1b/820_1300_0/c1baa6c7be7d41458893e3d4a0945837.jpg?b8b55cd7ee27da6ea4bb61faee2b1f19",
				Author = "Олег Смирнов",
				CommentsCount = 99,
				ViewsCount = 0,
            },
            new PhotoNews()
            {
                ID = "4",
				Type = NewsType.Photo,
				PublicationDate = DateTimeOffset.Now.AddDays(-1),
				CategoryName = "Клуб",
                Title = "Матч с «Краснодаром» пройдет на стадионе «Петровский»",
				PreviewPhotoUrl = "http://pic3.club-site.example/upload/resize_cache/iblock/616/820_1300_0/616676deffe74d1020cf367f8d060ad8.jpg?c98f83deaff992c8ccf3cffa7f9e6bf6",
				Author = "Павел Орлов",
				CommentsCount = 126,
				ViewsCount = 43,
            },
            new PhotoNews()
            {
                ID = "5",
				Type = NewsType.Photo,
				PublicationDate = DateTimeOffset.Now.AddDays(-2),
				CategoryName = "Дайджест",
                Title = "Что вы знаете об истории гостевых матчей «Зенита» с самарскими «Крыльями Советов»?",
				PreviewPhotoUrl = "http://pic5.club-site.example/upload/resize_cache/iblock/c1b/820_1300_0/c1baa6c7be7d41458893e3d4a0945837.jpg?b8b55cd7ee27da6ea4bb61faee2b1f19",
				Author = "Олег Смирнов",
				CommentsCount = 126,
				ViewsCount = 43,
            },
            new PhotoNews()
            {
                ID = "6",
				Type = NewsType.Photo,
				PublicationDate = DateTimeOffset.Now.AddDays(-2),
				CategoryName = "Зенит-М",
                Title = "12 мая «Зенит»-м сыграет в Самаре с «Крыльями Советов»-м",
				PreviewPhotoUrl = "http://pic5.club-site.example/upload/resize_cache/iblock/c2d/820_1300_0/c2d4a52440ac2bd246dc1a1978d73ce5.jpg?d912ba45988f3d7661d92ad28579e937",
				Author = "Павел Орлов",
				CommentsCount = 126,
				ViewsCount = 43,
            },
            new PhotoNews()
            {
                ID = "7",
				Type = NewsType.Photo,
				PublicationDate = DateTimeOffset.Now.AddDays(-2),
				CategoryName = "Зенит-2",
                Title = "Евгений Чернов: «Старались переломить игру»",
				PreviewPhotoUrl = "http://pic5.club-site.example/upload/resize_cache/iblock/b51/820_1300_0/b510fbfbc47e9f55f8fb00838df5331b.jpg?aceaf1de91b124d895dcbe244ac36116",
				Author = "Олег Смирнов",
				CommentsCount = 126,
				ViewsCount = 43,
            },
            new PhotoNews()
            {
                ID = "8",
				Type = NewsType.Photo,
				PublicationDate = DateTimeOffset.Now.AddDays(-2),
				CategoryName = "Зенит-2",
                Title = "Алексей Евсеев: «Мы не боялись соперника»",
				PreviewPhotoUrl = "http://pic4.club-site.example/upload/resize_cache/iblock/247/820_1300_0/2471bb34c4e858a275f3972109fdede0.jpg?f05de142acd27ed8754a2586886d0099",
				Author = "Павел Орлов",
				CommentsCount = 126,
				ViewsCount = 43,
            },
            new PhotoNews()
            {
                ID = "9",
				Type = NewsType.Photo,
				PublicationDate = DateTimeOffset.Now.AddDays(-4),
				CategoryName = "Болельщики",
                Title = "27 лучших фотографий болельщиц на матче #ЗенитТерек",
				PreviewPhotoUrl = "https://scontent.cdninstagram.com/t51.2885-15/e35/18299341_2140531466173368_6262856044704169984_n.jpg",
				Author = "Павел Орлов",
				CommentsCount = 126,
				ViewsCount = 43,
            },
            new PhotoNews()
            {
                ID = "10",
				Type = NewsType.Photo,
				PublicationDate = DateTimeOffset.Now.AddDays(-5),
				CategoryName = "ЖУРНАЛ «PROЗЕНИТ»",
                Title = "Анатолий Тимощук: «От успешных подкатов я получал удовольствие не меньше, чем от забитых голов»",
				PreviewPhotoUrl = "http://pic1.club-site.example/upload/resize_cache/iblock/c17/820_1300_0/c17991e827b90fa1e6cd450266dde03c.jpg?8c597935953629ad6233dbf82d4a2080",
				Author = "Олег Смирнов",
				CommentsCount = 126,
				ViewsCount = 43,
			},
        };

        /// <summary>
        /// Ignores categoryId, offset and count, and always yields all ten entries of _photoNews in
        /// their stored order. A count of zero or an offset past ten still returns the full set,
        /// and every page is identical.
        /// </summary>
        public async Task<List<PhotoNews>> LoadPhotoNewsInCategory(string categoryId, int offset, int count, CancellationToken token)
        {
            // Waits 500 milliseconds, longer than the 300 milliseconds used by the category and
            // content methods.
            await Task.Delay(500);

            // Returns the field itself rather than a copy, so every caller of this method on one
            // instance shares a single list.
            return _photoNews;
        }

        /// <summary>
        /// Builds a list equal to the one from LoadPhotoNewsCategories: seven entries with IDs "1"
        /// to "7" and the same labels. It is allocated separately on each call, so changing one
        /// result leaves the other method's results untouched.
        /// </summary>
        public async Task<List<Category>> LoadVideoNewsCategories(CancellationToken token)
        {
            // Like the other fixed-delay methods, this waits a full 300 milliseconds whether or
            // not the token has been cancelled.
            await Task.Delay(300);

            // Keep these entries in step with the photo categories if both tab sets are expected
            // to match.
            return new List<Category>()
            {
                new Category() { ID = "1", Tab = "Все новости" },
                new Category() { ID = "2", Tab = "Зенит" },
                new Category() { ID = "3", Tab = "Зенит-2" },
                new Category() { ID = "4", Tab = "Академия" },
                new Category() { ID = "5", Tab = "Клуб" },
                new Category() { ID = "6", Tab = "Дайджест" },
                new Category() { ID = "7", Tab = "Блоги" },
            };
        }

        /// <summary>
        /// Returns the same content for every newsId: a description, seven tags and a VideoUrl.
        /// Author and Photos are not set. The tags run as three identical pairs, each a Url tag
        /// followed by a Deeplink tag, and then one more Deeplink tag. Titles repeat, so a consumer
        /// that keys tags by Title sees collisions.
        /// </summary>
        public async Task<VideoNewsContent> LoadVideoNewsContent(string newsId, CancellationToken cancellationToken)
        {
            // Waits 300 milliseconds without checking the token, then builds a new object, so no
            // two calls share tag lists.
            await Task.Delay(300);

            // VideoUrl is the same string that LoadVideoNewsFullContent returns, so the short and
            // full video content point at one video.
            return new VideoNewsContent()
            {
                Description = "19 мая 2015. Россия, Санкт-Петербург, стадион «Петровский». Автограф-сессия с вратарём ФК «Зенит» Юрием Лодыгиным (на снимке справа).",
                Tags = new List<Tag>()
                {
                    new Tag() { Title = "Юрий Лодыгин", Url = "http://club-site.example/news/2017-05-12-putevoditel-po-krylyam-sovetov-yubiley-borba-za-vyzhivanie-vizit-leningrada-i-drugie-fakty.htm" },
                    new Tag() { Title = "Чемпионат России", Deeplink = "" },
                    new Tag() { Title = "Юрий Лодыгин", Url = "http://club-site.example/news/2017-05-12-putevoditel-po-krylyam-sovetov-yubiley-borba-za-vyzhivanie-vizit-leningrada-i-drugie-fakty.htm" },
                    new Tag() { Title = "Чемпионат России", Deeplink = "" },
                    new Tag() { Title = "Юрий Лодыгин", Url = "http://club-site.example/news/2017-05-12-putevoditel-po-krylyam-sovetov-yubiley-borba-za-vyzhivanie-vizit-leningrada-i-drugie-fakty.htm" },
                    new Tag() { Title = "Чемпионат России", Deeplink = "" },
                    new Tag() { Title = "Халк", Deeplink = "" },
                },
                VideoUrl = "http://club-site.example/video/42853/?fullscreen=Y&blocks=1&video_id=zaw46xmZjVBQgk4EevY2QKrJ9",
            };
        }

        /// <summary>
        /// Returns header fields equal to those in LoadPhotoNewsFullContent: ID "9", title,
        /// category, preview URL, author, 1000 views and 22 comments. It adds two tags, one with
        /// Url and one with Deeplink, and the VideoUrl used by LoadVideoNewsContent, with no
        /// Photos. The result is the same whatever newsId is passed.
        /// </summary>
        public async Task<VideoNewsFullContent> LoadVideoNewsFullContent(string newsId, CancellationToken cancellationToken)
        {
            // The delay matches the other content methods at 300 milliseconds.
            await Task.Delay(300);

            // PublicationDate is taken from the clock at call time, four days back, unlike the
            // list entries, whose dates are fixed at construction.
            return new VideoNewsFullContent()
            {
                ID = "9",
				Type = NewsType.Photo,
				PublicationDate = DateTimeOffset.Now.AddDays(-4),
				CategoryName = "Болельщики",
				Title = "27 лучших фотографий болельщиц на матче #ЗенитТерек",
				PreviewPhotoUrl = "https://scontent.cdninstagram.com/t51.2885-15/e35/18299341_2140531466173368_6262856044704169984_n.jpg",
				Author = "Павел Орлов",
				ViewsCount = 1000,
				CommentsCount = 22,
                Description = "19 мая 2015. Россия, Санкт-Петербург, стадион «Петровский». Автограф-сессия с вратарём ФК «Зенит» Юрием Лодыгиным (на снимке справа).",
                Tags = new List<Tag>()
                {
                    new Tag() { Title = "Юрий Лодыгин", Url = "http://club-site.example/news/2017-05-12-putevoditel-po-krylyam-sovetov-yubiley-borba-za-vyzhivanie-vizit-leningrada-i-drugie-fakty.htm" },
                    new Tag() { Title = "Чемпионат России", Deeplink = "" },
                },
                VideoUrl = "http://club-site.example/video/42853/?fullscreen=Y&blocks=1&video_id=zaw46xmZjVBQgk4EevY2QKrJ9",
            };
        }

        /// <summary>
        /// Holds the same ten entries as _photoNews, property for property, but as VideoNews
        /// objects in a separate list. Changing one list never alters the other. Its dates are also
        /// read once, when the instance is constructed.
        /// </summary>
        List<VideoNews> _videoNews = new List<VideoNews>()
        {
            new VideoNews()
            {
                // The values repeat the matching entry in _photoNews. A change to one list's data
                // has to be made in the other as well if the two are meant to stay identical.
                ID = "1",
				Type = NewsType.Photo,
				PublicationDate = DateTimeOffset.Now,
				CategoryName = "Команда",
                Title = "«Зенит» отправился в Самару",
				PreviewPhotoUrl = "http://pic4.club-site.example/upload/resize_cache/iblock/9ef/820_1300_0/9ef29666fd343ca9abb22d04208d41ef.jpg?6203f6e3e4e32511693e892774e59898",
				Author = "Олег Смирнов",
				CommentsCount = 5,
				ViewsCount = 100,
            },
            new VideoNews()
            {
                ID = "2",
				Type = NewsType.Photo,
				PublicationDate = DateTimeOffset.Now.AddMinutes(-28),
				CategoryName = "Дайджест",
                Title = "Исторические матчи «Зенита», 1960-е годы: беспорядки на матче с «Араратом»",
				PreviewPhotoUrl = "http://pic4.club-site.example/upload/resize_cache/iblock/9ef/820_1300_0/9ef29666fd343ca9abb22d04208d41ef.jpg?6203f6e3e4e32511693e892774e59898",
				Author = "Павел Орлов",
				CommentsCount = 0,
				ViewsCount = 399,
            },
            new VideoNews()
            {
                ID = "3",
				Type = NewsType.Photo,
				PublicationDate = DateTimeOffset.Now.AddHours(-2),
				CategoryName = "Дайджест",
                Title = "Путеводитель по «Крыльям Советов»: юбилей, борьба за выживание, визит «Ленинграда» и другие факты",
				PreviewPhotoUrl = "http://pic5.club-site.example/upload/resize_cache/iblock/c1b/820_1300_0/c1baa6c7be7d41458893e3d4a0945837.jpg?b8b55cd7ee27da6ea4bb61faee2b1f19",
				Author = "Олег Смирнов",
				CommentsCount = 99,
				ViewsCount = 0,
            },
            new VideoNews()
            {
                ID = "4",
				Type = NewsType.Photo,
				PublicationDate = DateTimeOffset.Now.AddDays(-1),
				CategoryName = "Клуб",
                Title = "Матч с «Краснодаром» пройдет на стадионе «Петровский»",
				PreviewPhotoUrl = "http://pic3.club-site.example/upload/resize_cache/iblock/616/820_1300_0/616676deffe74d1020cf367f8d060ad8.jpg?c98f83deaff992c8ccf3cffa7f9e6bf6",
				Author = "Павел Орлов",
				CommentsCount = 126,
				ViewsCount = 43,
            },
            new VideoNews()
            {
                ID = "5",
				Type = NewsType.Photo,
				PublicationDate = DateTimeOffset.Now.AddDays(-2),
				CategoryName = "Дайджест",
                Title = "Что вы знаете об истории гостевых матчей «Зенита» с самарскими «Крыльями Советов»?",
				PreviewPhotoUrl = "http://pic5.club-site.example/upload/resize_cache/iblock/c1b/820_1300_0/c1baa6c7be7d41458893e3d4a0945837.jpg?b8b55cd7ee27da6ea4bb61faee2b1f19",
				Author = "Олег Смирнов",
				CommentsCount = 126,
				ViewsCount = 43,
            },
            new VideoNews()
            {
                ID = "6",
				Type = NewsType.Photo,
				PublicationDate = DateTimeOffset.Now.AddDays(-2),
				CategoryName = "Зенит-М",
                Title = "12 мая «Зенит»-м сыграет в Самаре с «Крыльями Советов»-м",
				PreviewPhotoUrl = "http://pic5.club-site.example/upload/resize_cache/iblock/c2d/820_1300_0/c2d4a52440ac2bd246dc1a1978d73ce5.jpg?d912ba45988f3d7661d92ad28579e937",
				Author = "Павел Орлов",
				CommentsCount = 126,
				ViewsCount = 43,
            },
            new VideoNews()
            {
                ID = "7",
				Type = NewsType.Photo,
				PublicationDate = DateTimeOffset.Now.AddDays(-2),
				CategoryName = "Зенит-2",
                Title = "Евгений Чернов: «Старались переломить игру»",
				PreviewPhotoUrl = "http://pic5.club-site.example/upload/resize_cache/iblock/b51/820_1300_0/b510fbfbc47e9f55f8fb00838df5331b.jpg?aceaf1de91b124d895dcbe244ac36116",
				Author = "Олег Смирнов",
				CommentsCount = 126,
				ViewsCount = 43,
            },
            new VideoNews()
            {
                ID = "8",
				Type = NewsType.Photo,
				PublicationDate = DateTimeOffset.Now.AddDays(-2),
				CategoryName = "Зенит-2",
                Title = "Алексей Евсеев: «Мы не боялись соперника»",
				PreviewPhotoUrl = "http://pic4.club-site.example/upload/resize_cache/iblock/247/820_1300_0/2471bb34c4e858a275f3972109fdede0.jpg?f05de142acd27ed8754a2586886d0099",
				Author = "Павел Орлов",
				CommentsCount = 126,
				ViewsCount = 43,
            },
            new VideoNews()
            {
                ID = "9",
				Type = NewsType.Photo,
				PublicationDate = DateTimeOffset.Now.AddDays(-4),
				CategoryName = "Болельщики",
                Title = "27 лучших фотографий болельщиц на матче #ЗенитТерек",
				PreviewPhotoUrl = "https://scontent.cdninstagram.com/t51.2885-15/e35/18299341_2140531466173368_6262856044704169984_n.jpg",
				Author = "Павел Орлов",
				CommentsCount = 126,
				ViewsCount = 43,
            },
            new VideoNews()
            {
                ID = "10",
				Type = NewsType.Photo,
				PublicationDate = DateTimeOffset.Now.AddDays(-5),
				CategoryName = "ЖУРНАЛ «PROЗЕНИТ»",
                Title = "Анатолий Тимощук: «От успешных подкатов я получал удовольствие не меньше, чем от забитых голов»",
				PreviewPhotoUrl = "http://pic1.club-site.example/upload/resize_cache/iblock/c17/820_1300_0/c17991e827b90fa1e6cd450266dde03c.jpg?8c597935953629ad6233dbf82d4a2080",
				Author = "Олег Смирнов",
				CommentsCount = 126,
				ViewsCount = 43,
			},
        };

        /// <summary>
        /// Ignores categoryId, offset and count, and always returns all ten entries of _videoNews
        /// in their stored order, as LoadPhotoNewsInCategory does for photos.
        /// </summary>
        public async Task<List<VideoNews>> LoadVideoNewsInCategory(string categoryId, int offset, int count, CancellationToken token)
        {
            // Uses the same 500 millisecond wait as the photo list query, so both list screens see
            // equal latency from this service.
            await Task.Delay(500);

            // Hands out the field itself, so in-place changes made by one caller show up for every
            // later caller of this method on the same instance.
            return _videoNews;
        }
    }
}
