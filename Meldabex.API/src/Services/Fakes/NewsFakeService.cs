/*
 * Serves the INewsService contract from in-memory data. Every method first awaits a fixed
 * Task.Delay, then builds and returns newly constructed model objects, with no network, storage or
 * cache access. The class keeps no fields, so calls share no state and can be made in any order:
 * categories, the news list, the article HTML and the full article can each be requested on their
 * own. Arguments such as IDs, paging values and flags do not change the result, so every call
 * returns the same content, apart from publication times, which are computed from the clock at
 * each call.
 */
using System.Collections.Generic;
using System.Threading;
using System.Threading.Tasks;
using Meldabex.API.Models;

namespace Meldabex.API.Services.Fakes
{
    /// <summary>
    /// Each method allocates its result inside the call, so a caller may sort, filter or edit a
    /// returned list or object without changing what the next call returns. Every delay is awaited
    /// without the CancellationToken. Cancelling the token therefore never ends a call early, and
    /// no method throws OperationCanceledException from its wait; a caller that cancels still
    /// receives the full result once the delay ends. The waits are 300 ms for categories and for
    /// both content methods, and 1000 ms for the news list.
    /// </summary>
    public class NewsFakeService : INewsService
    {
        #region Public methods

        /// <summary>
        /// Waits 300 ms, then returns seven categories in a fixed order with string IDs "1" through
        /// "7". Nothing here links a category to news items: LoadNewsInCategory ignores the ID it
        /// is given, so selecting any of these seven returns the same ten items. The list is never
        /// empty and has no duplicate IDs, so code that indexes tabs by ID or takes the first tab
        /// as a default always has a value to use. The token parameter is accepted to satisfy the
        /// interface but is never read.
        /// </summary>
        public async Task<List<Category>> LoadNewsCategories(CancellationToken token)
        {
            // Simulate request delay
            await Task.Delay(300);

            // Prepare return value
            return new List<Category>{
                new Category
                {
                    // IDs are strings, not numbers, so callers must compare them as strings. These
                    // are the values a caller can pass as categoryId, for example "4" for the
                    // fourth tab, though that argument has no effect on the list returned. Tab
                    // carries the display text for the category. The CategoryName values on news
                    // items are separate free text, and those on items 1, 6, 9 and 10 match none
                    // of these seven Tab values, so tabs cannot be derived from items by matching
                    // names.
                    ID = "1",
                    Tab = "Все новости"
                },
                new Category
                {
                    ID = "2",
                    Tab = "Метеор"
                },
                new Category
                {
                    ID = "3",
                    Tab = "Метеор-2"
                },
                new Category
                {
                    ID = "4",
                    Tab = "Академия"
                },
                new Category
                {
                    ID = "5",
                    Tab = "Клуб"
                },
                new Category
                {
                    ID = "6",
                    Tab = "Дайджест"
                },
                new Category
                {
                    ID = "7",
                    Tab = "Блоги"
                }
            };
        }

        /// <summary>
        /// Waits 1000 ms, longer than the other methods, then returns the same ten items on every
        /// call, whatever categoryId, offset, count, matchId or ignoreCache hold. Paging therefore
        /// does not advance: offset 0 and offset 10 both get items "1" to "10", and count 3 still
        /// yields ten, so the list is never empty. Items come newest first because each
        /// PublicationDate is DateTimeOffset.Now minus an offset that grows down the list: 0, 28
        /// minutes, 2 hours, 1 day, 2 days for items 5 to 8, then 4 days and 5 days.
        /// </summary>
        public async Task<List<News>> LoadNewsInCategory(string categoryId, int offset, int? count, CancellationToken token,
                                                         string matchId = null, bool ignoreCache = false)
        {
            // Simulate request delay
            await Task.Delay(1000);

            // Prepare return value
            return new List<News>{
                new News
                {
                    // Every item uses NewsType.Text and the same Glyph string, so a view keyed on
                    // Type or Glyph renders all ten alike. Each PublicationDate reads the clock
                    // separately as its initializer runs, so two calls a minute apart return dates
                    // a minute apart, and items sharing the 2-day offset differ only by the time
                    // between reads. PreviewPhotoUrl is an empty string on items 2 and 5 and a URL
                    // on the others. Author is assigned only here (null) and on item 2; later
                    // items leave it at the model's default, so display code must handle both
                    // empty and unset values.
                    ID = "1",
                    Type = NewsType.Text,
                    Glyph = "iVBORw0KGgoAAAANSUhEUgAAACQAAAAkCAYAAADhAJiYAAAAAXNSR0IArs4c6QAAAxtJREFUWAnNmD1oU1EUx/M+HAIWggYHQyYHYxKFIHURlDa4umYRNwvq4CYqQmtpUXAQnIqiQ6mDi0NHxRQFF5cs+XLQyUgQ7GALAcmH//8jrzxu7ru+3psmPnjknnPuPeeX8+63FZM8uVxuvtfrlWC6aFlWajAYHJZU01HtoFEL70fHcV7XarWy6MQKKvL5/Ilut/scurmg/gDLZdd1F6rV6lc/xh4QsnK+3+9vIhtHfOMkfvEFtm3bvoxsfWI8D4iZwSf6PGkY/w8TCp/wHDNlU8nPNC0YxmdsMDxj2Rp24PcUpv0gS0V3OJpGWJDGPyBfjMfj65VK5cdIBQ1FoVA43ul0rsL3MnwfEl2QxcpkMk0YTopGyHebzeYjid5YhZh34OShxNEXG7QpiSHGzMj049CF+SYLMzSQBUF29qYEmR0j8ww64hPYZuHoO97Ver3+SlZXpguL640yWQOVDs6OAuYd6szjnUF/OIU5bCObzS6p2kWxaQFxIoPzY2IAQC2aQmkBAWRGhPFlUyhdIM5bPR9C/DWB0gJC560B4r4IEpR1obSAGJhzFPrSgyCEWB5C3RP1KlkbiE6RqaUIUCtYnmZVEEGbEVBEKAuZmgsGVZWNgVTOAzblJBuoFzMG4rzDvhJ0KpYxcVZEXZhsBBQFBkvKCwyAt2EAol4biCv2vzIDmJelUmlBDKqSXZUxzIbM5ACzEmanHjBrGIU38CtdvMPa6maoCIdOmFPonzYajev7haE/XSCer6QPIB6jz9ySGiMotYDwuTbh+6foHzCryMxtUb8fWQsIGfiFA94lBCoDYhdvAzP2FcAo17coYNwx/kbFke0EtpmpcW3uRZDhZr8l6iHvMEPSEwVPB5IGY1EpfLecZDJ5GlHOipHwGS7A1k2n09/a7XZoJxbbqWRmJpFI3ITvZdSTjdI3/91B0Vv00I94LRJ5RVZlwcBWxmApeqMMI+Ya0rht4MyoKWPzWoZOPCDv1gEniWlAMSZPMf4dkQdEMt7P8EoExS3KE3q2GNO/G2JM6cbpoK70kI1d7I04/3wAiPRK7y95jTBnFfQubAAAAABJRU5ErkJggg==",
                    PublicationDate = System.DateTimeOffset.Now,
                    CategoryName = "Команда",
                    Title = "«Метеор» отправился в Самару",
                    WebUrl = "http://club.example/news/2017-05-12-meteor-otpravilsya-v-samaru.htm",
                    PreviewPhotoUrl = "http://pic4.club.example/upload/resize_cache/iblock/9ef/820_1300_0/9ef29666fd343ca9abb22d04208d41ef.jpg?6203f6e3e4e32511693e892774e59898",
                    Author = null
                },
                new News
                {
                    ID = "2",
                    Type = NewsType.Text,
                    Glyph = "iVBORw0KGgoAAAANSUhEUgAAACQAAAAkCAYAAADhAJiYAAAAAXNSR0IArs4c6QAAAxtJREFUWAnNmD1oU1EUx/M+HAIWggYHQyYHYxKFIHURlDa4umYRNwvq4CYqQmtpUXAQnIqiQ6mDi0NHxRQFF5cs+XLQyUgQ7GALAcmH//8jrzxu7ru+3psmPnjknnPuPeeX8+63FZM8uVxuvtfrlWC6aFlWajAYHJZU01HtoFEL70fHcV7XarWy6MQKKvL5/Ilut/scurmg/gDLZdd1F6rV6lc/xh4QsnK+3+9vIhtHfOMkfvEFtm3bvoxsfWI8D4iZwSf6PGkY/w8TCp/wHDNlU8nPNC0YxmdsMDxj2Rp24PcUpv0gS0V3OJpGWJDGPyBfjMfj65VK5cdIBQ1FoVA43ul0rsL3MnwfEl2QxcpkMk0YTopGyHebzeYjid5YhZh34OShxNEXG7QpiSHGzMj049CF+SYLMzSQBUF29qYEmR0j8ww64hPYZuHoO97Ver3+SlZXpguL640yWQOVDs6OAuYd6szjnUF/OIU5bCObzS6p2kWxaQFxIoPzY2IAQC2aQmkBAWRGhPFlUyhdIM5bPR9C/DWB0gJC560B4r4IEpR1obSAGJhzFPrSgyCEWB5C3RP1KlkbiE6RqaUIUCtYnmZVEEGbEVBEKAuZmgsGVZWNgVTOAzblJBuoFzMG4rzDvhJ0KpYxcVZEXZhsBBQFBkvKCwyAt2EAol4biCv2vzIDmJelUmlBDKqSXZUxzIbM5ACzEmanHjBrGIU38CtdvMPa6maoCIdOmFPonzYajev7haE/XSCer6QPIB6jz9ySGiMotYDwuTbh+6foHzCryMxtUb8fWQsIGfiFA94lBCoDYhdvAzP2FcAo17coYNwx/kbFke0EtpmpcW3uRZDhZr8l6iHvMEPSEwVPB5IGY1EpfLecZDJ5GlHOipHwGS7A1k2n09/a7XZoJxbbqWRmJpFI3ITvZdSTjdI3/91B0Vv00I94LRJ5RVZlwcBWxmApeqMMI+Ya0rht4MyoKWPzWoZOPCDv1gEniWlAMSZPMf4dkQdEMt7P8EoExS3KE3q2GNO/G2JM6cbpoK70kI1d7I04/3wAiPRK7y95jTBnFfQubAAAAABJRU5ErkJggg==",
                    PublicationDate = System.DateTimeOffset.Now.AddMinutes(-28),
                    CategoryName = "Дайджест",
                    Title = "Исторические матчи «Метеора», 1960-е годы: беспорядки на матче с «Араратом»",
                    WebUrl = "http://forum.club.example/blogs/petlya-gisterezisa/3165922/",
                    PreviewPhotoUrl = "",
                    Author = "Сергей Иванов"
                },
                new News
                {
                    ID = "3",
                    Type = NewsType.Text,
                    Glyph = "iVBORw0KGgoAAAANSUhEUgAAACQAAAAkCAYAAADhAJiYAAAAAXNSR0IArs4c6QAAAxtJREFUWAnNmD1oU1EUx/M+HAIWggYHQyYHYxKFIHURlDa4umYRNwvq4CYqQmtpUXAQnIqiQ6mDi0NHxRQFF5cs+XLQyUgQ7GALAcmH//8jrzxu7ru+3psmPnjknnPuPeeX8+63FZM8uVxuvtfrlWC6aFlWajAYHJZU01HtoFEL70fHcV7XarWy6MQKKvL5/Ilut/scurmg/gDLZdd1F6rV6lc/xh4QsnK+3+9vIhtHfOMkfvEFtm3bvoxsfWI8D4iZwSf6PGkY/w8TCp/wHDNlU8nPNC0YxmdsMDxj2Rp24PcUpv0gS0V3OJpGWJDGPyBfjMfj65VK5cdIBQ1FoVA43ul0rsL3MnwfEl2QxcpkMk0YTopGyHebzeYjid5YhZh34OShxNEXG7QpiSHGzMj049CF+SYLMzSQBUF29qYEmR0j8ww64hPYZuHoO97Ver3+SlZXpguL640yWQOVDs6OAuYd6szjnUF/OIU5bCObzS6p2kWxaQFxIoPzY2IAQC2aQmkBAWRGhPFlUyhdIM5bPR9C/DWB0gJC560B4r4IEpR1obSAGJhzFPrSgyCEWB5C3RP1KlkbiE6RqaUIUCtYnmZVEEGbEVBEKAuZmgsGVZWNgVTOAzblJBuoFzMG4rzDvhJ0KpYxcVZEXZhsBBQFBkvKCwyAt2EAol4biCv2vzIDmJelUmlBDKqSXZUxzIbM5ACzEmanHjBrGIU38CtdvMPa6maoCIdOmFPonzYajev7haE/XSCer6QPIB6jz9ySGiMotYDwuTbh+6foHzCryMxtUb8fWQsIGfiFA94lBCoDYhdvAzP2FcAo17coYNwx/kbFke0EtpmpcW3uRZDhZr8l6iHvMEPSEwVPB5IGY1EpfLecZDJ5GlHOipHwGS7A1k2n09/a7XZoJxbbqWRmJpFI3ITvZdSTjdI3/91B0Vv00I94LRJ5RVZlwcBWxmApeqMMI+Ya0rht4MyoKWPzWoZOPCDv1gEniWlAMSZPMf4dkQdEMt7P8EoExS3KE3q2GNO/G2JM6cbpoK70kI1d7I04/3wAiPRK7y95jTBnFfQubAAAAABJRU5ErkJggg==",
                    PublicationDate = System.DateTimeOffset.Now.AddHours(-2),
                    CategoryName = "Дайджест",
                    Title = "Путеводитель по «Крыльям Советов»: юбилей, борьба за выживание, визит «Ленинграда» и другие факты",
                    WebUrl = "http://club.example/news/2017-05-12-putevoditel-po-krylyam-sovetov-yubiley-borba-za-vyzhivanie-vizit-leningrada-i-drugie-fakty.htm",
                    PreviewPhotoUrl = "http://pic5.club.example/upload/resize_cache/iblock/c1b/820_1300_0/c1baa6c7be7d41458893e3d4a0945837.jpg?b8b55cd7ee27da6ea4bb61faee2b1f19"
                },
                new News
                {
                    ID = "4",
                    Type = NewsType.Text,
                    Glyph = "iVBORw0KGgoAAAANSUhEUgAAACQAAAAkCAYAAADhAJiYAAAAAXNSR0IArs4c6QAAAxtJREFUWAnNmD1oU1EUx/M+HAIWggYHQyYHYxKFIHURlDa4umYRNwvq4CYqQmtpUXAQnIqiQ6mDi0NHxRQFF5cs+XLQyUgQ7GALAcmH//8jrzxu7ru+3psmPnjknnPuPeeX8+63FZM8uVxuvtfrlWC6aFlWajAYHJZU01HtoFEL70fHcV7XarWy6MQKKvL5/Ilut/scurmg/gDLZdd1F6rV6lc/xh4QsnK+3+9vIhtHfOMkfvEFtm3bvoxsfWI8D4iZwSf6PGkY/w8TCp/wHDNlU8nPNC0YxmdsMDxj2Rp24PcUpv0gS0V3OJpGWJDGPyBfjMfj65VK5cdIBQ1FoVA43ul0rsL3MnwfEl2QxcpkMk0YTopGyHebzeYjid5YhZh34OShxNEXG7QpiSHGzMj049CF+SYLMzSQBUF29qYEmR0j8ww64hPYZuHoO97Ver3+SlZXpguL640yWQOVDs6OAuYd6szjnUF/OIU5bCObzS6p2kWxaQFxIoPzY2IAQC2aQmkBAWRGhPFlUyhdIM5bPR9C/DWB0gJC560B4r4IEpR1obSAGJhzFPrSgyCEWB5C3RP1KlkbiE6RqaUIUCtYnmZVEEGbEVBEKAuZmgsGVZWNgVTOAzblJBuoFzMG4rzDvhJ0KpYxcVZEXZhsBBQFBkvKCwyAt2EAol4biCv2vzIDmJelUmlBDKqSXZUxzIbM5ACzEmanHjBrGIU38CtdvMPa6maoCIdOmFPonzYajev7haE/XSCer6QPIB6jz9ySGiMotYDwuTbh+6foHzCryMxtUb8fWQsIGfiFA94lBCoDYhdvAzP2FcAo17coYNwx/kbFke0EtpmpcW3uRZDhZr8l6iHvMEPSEwVPB5IGY1EpfLecZDJ5GlHOipHwGS7A1k2n09/a7XZoJxbbqWRmJpFI3ITvZdSTjdI3/91B0Vv00I94LRJ5RVZlwcBWxmApeqMMI+Ya0rht4MyoKWPzWoZOPCDv1gEniWlAMSZPMf4dkQdEMt7P8EoExS3KE3q2GNO/G2JM6cbpoK70kI1d7I04/3wAiPRK7y95jTBnFfQubAAAAABJRU5ErkJggg==",
                    PublicationDate = System.DateTimeOffset.Now.AddDays(-1),
                    CategoryName = "Клуб",
                    Title = "Матч с «Краснодаром» пройдет на стадионе «Петровский»",
                    WebUrl = "http://club.example/news/2017-05-11-match-s-krasnodarom-proydet-na-stadione-petrovskiy.htm",
                    PreviewPhotoUrl = "http://pic3.club.example/upload/resize_cache/iblock/616/820_1300_0/616676deffe74d1020cf367f8d060ad8.jpg?c98f83deaff992c8ccf3cffa7f9e6bf6"
                },
                new News
                {
                    ID = "5",
                    Type = NewsType.Text,
                    Glyph = "iVBORw0KGgoAAAANSUhEUgAAACQAAAAkCAYAAADhAJiYAAAAAXNSR0IArs4c6QAAAxtJREFUWAnNmD1oU1EUx/M+HAIWggYHQyYHYxKFIHURlDa4umYRNwvq4CYqQmtpUXAQnIqiQ6mDi0NHxRQFF5cs+XLQyUgQ7GALAcmH//8jrzxu7ru+3psmPnjknnPuPeeX8+63FZM8uVxuvtfrlWC6aFlWajAYHJZU01HtoFEL70fHcV7XarWy6MQKKvL5/Ilut/scurmg/gDLZdd1F6rV6lc/xh4QsnK+3+9vIhtHfOMkfvEFtm3bvoxsfWI8D4iZwSf6PGkY/w8TCp/wHDNlU8nPNC0YxmdsMDxj2Rp24PcUpv0gS0V3OJpGWJDGPyBfjMfj65VK5cdIBQ1FoVA43ul0rsL3MnwfEl2QxcpkMk0YTopGyHebzeYjid5YhZh34OShxNEXG7QpiSHGzMj049CF+SYLMzSQBUF29qYEmR0j8ww64hPYZuHoO97Ver3+SlZXpguL640yWQOVDs6OAuYd6szjnUF/OIU5bCObzS6p2kWxaQFxIoPzY2IAQC2aQmkBAWRGhPFlUyhdIM5bPR9C/DWB0gJC560B4r4IEpR1obSAGJhzFPrSgyCEWB5C3RP1KlkbiE6RqaUIUCtYnmZVEEGbEVBEKAuZmgsGVZWNgVTOAzblJBuoFzMG4rzDvhJ0KpYxcVZEXZhsBBQFBkvKCwyAt2EAol4biCv2vzIDmJelUmlBDKqSXZUxzIbM5ACzEmanHjBrGIU38CtdvMPa6maoCIdOmFPonzYajev7haE/XSCer6QPIB6jz9ySGiMotYDwuTbh+6foHzCryMxtUb8fWQsIGfiFA94lBCoDYhdvAzP2FcAo17coYNwx/kbFke0EtpmpcW3uRZDhZr8l6iHvMEPSEwVPB5IGY1EpfLecZDJ5GlHOipHwGS7A1k2n09/a7XZoJxbbqWRmJpFI3ITvZdSTjdI3/91B0Vv00I94LRJ5RVZlwcBWxmApeqMMI+Ya0rht4MyoKWPzWoZOPCDv1gEniWlAMSZPMf4dkQdEMt7P8EoExS3KE3q2GNO/G2JM6cbpoK70kI1d7I04/3wAiPRK7y95jTBnFfQubAAAAABJRU5ErkJggg==",
                    PublicationDate = System.DateTimeOffset.Now.AddDays(-2),
                    CategoryName = "Дайджест",
                    Title = "Что вы знаете об истории гостевых матчей «Метеора» с самарскими «Крыльями Советов»?",
                    WebUrl = "http://forum.club.example/blogs/instagram-nedeli/3161699/",
                    PreviewPhotoUrl = ""
                },
                new News
                {
                    ID = "6",
                    Type = NewsType.Text,
                    Glyph = "iVBORw0KGgoAAAANSUhEUgAAACQAAAAkCAYAAADhAJiYAAAAAXNSR0IArs4c6QAAAxtJREFUWAnNmD1oU1EUx/M+HAIWggYHQyYHYxKFIHURlDa4umYRNwvq4CYqQmtpUXAQnIqiQ6mDi0NHxRQFF5cs+XLQyUgQ7GALAcmH//8jrzxu7ru+3psmPnjknnPuPeeX8+63FZM8uVxuvtfrlWC6aFlWajAYHJZU01HtoFEL70fHcV7XarWy6MQKKvL5/Ilut/scurmg/gDLZdd1F6rV6lc/xh4QsnK+3+9vIhtHfOMkfvEFtm3bvoxsfWI8D4iZwSf6PGkY/w8TCp/wHDNlU8nPNC0YxmdsMDxj2Rp24PcUpv0gS0V3OJpGWJDGPyBfjMfj65VK5cdIBQ1FoVA43ul0rsL3MnwfEl2QxcpkMk0YTopGyHebzeYjid5YhZh34OShxNEXG7QpiSHGzMj049CF+SYLMzSQBUF29qYEmR0j8ww64hPYZuHoO97Ver3+SlZXpguL640yWQOVDs6OAuYd6szjnUF/OIU5bCObzS6p2kWxaQFxIoPzY2IAQC2aQmkBAWRGhPFlUyhdIM5bPR9C/DWB0gJC560B4r4IEpR1obSAGJhzFPrSgyCEWB5C3RP1KlkbiE6RqaUIUCtYnmZVEEGbEVBEKAuZmgsGVZWNgVTOAzblJBuoFzMG4rzDvhJ0KpYxcVZEXZhsBBQFBkvKCwyAt2EAol4biCv2vzIDmJelUmlBDKqSXZUxzIbM5ACzEmanHjBrGIU38CtdvMPa6maoCIdOmFPonzYajev7haE/XSCer6QPIB6jz9ySGiMotYDwuTbh+6foHzCryMxtUb8fWQsIGfiFA94lBCoDYhdvAzP2FcAo17coYNwx/kbFke0EtpmpcW3uRZDhZr8l6iHvMEPSEwVPB5IGY1EpfLecZDJ5GlHOipHwGS7A1k2n09/a7XZoJxbbqWRmJpFI3ITvZdSTjdI3/91B0Vv00I94LRJ5RVZlwcBWxmApeqMMI+Ya0rht4MyoKWPzWoZOPCDv1gEniWlAMSZPMf4dkQdEMt7P8EoExS3KE3q2GNO/G2JM6cbpoK70kI1d7I04/3wAiPRK7y95jTBnFfQubAAAAABJRU5ErkJggg==",
                    PublicationDate = System.DateTimeOffset.Now.AddDays(-2),
                    CategoryName = "Метеор-М",
                    Title = "12 мая «Метеор»-м сыграет в Самаре с «Крыльями Советов»-м",
                    WebUrl = "http://club.example/news/2017-05-11-12-maya-meteor-m-sygraet-v-samare-s-krylyami-sovetov-m.htm",
                    PreviewPhotoUrl = "http://pic5.club.example/upload/resize_cache/iblock/c2d/820_1300_0/c2d4a52440ac2bd246dc1a1978d73ce5.jpg?d912ba45988f3d7661d92ad28579e937"
                },
                new News
                {
                    ID = "7",
                    Type = NewsType.Text,
                    Glyph = "iVBORw0KGgoAAAANSUhEUgAAACQAAAAkCAYAAADhAJiYAAAAAXNSR0IArs4c6QAAAxtJREFUWAnNmD1oU1EUx/M+HAIWggYHQyYHYxKFIHURlDa4umYRNwvq4CYqQmtpUXAQnIqiQ6mDi0NHxRQFF5cs+XLQyUgQ7GALAcmH//8jrzxu7ru+3psmPnjknnPuPeeX8+63FZM8uVxuvtfrlWC6aFlWajAYHJZU01HtoFEL70fHcV7XarWy6MQKKvL5/Ilut/scurmg/gDLZdd1F6rV6lc/xh4QsnK+3+9vIhtHfOMkfvEFtm3bvoxsfWI8D4iZwSf6PGkY/w8TCp/wHDNlU8nPNC0YxmdsMDxj2Rp24PcUpv0gS0V3OJpGWJDGPyBfjMfj65VK5cdIBQ1FoVA43ul0rsL3MnwfEl2QxcpkMk0YTopGyHebzeYjid5YhZh34OShxNEXG7QpiSHGzMj049CF+SYLMzSQBUF29qYEmR0j8ww64hPYZuHoO97Ver3+SlZXpguL640yWQOVDs6OAuYd6szjnUF/OIU5bCObzS6p2kWxaQFxIoPzY2IAQC2aQmkBAWRGhPFlUyhdIM5bPR9C/DWB0gJC560B4r4IEpR1obSAGJhzFPrSgyCEWB5C3RP1KlkbiE6RqaUIUCtYnmZVEEGbEVBEKAuZmgsGVZWNgVTOAzblJBuoFzMG4rzDvhJ0KpYxcVZEXZhsBBQFBkvKCwyAt2EAol4biCv2vzIDmJelUmlBDKqSXZUxzIbM5ACzEmanHjBrGIU38CtdvMPa6maoCIdOmFPonzYajev7haE/XSCer6QPIB6jz9ySGiMotYDwuTbh+6foHzCryMxtUb8fWQsIGfiFA94lBCoDYhdvAzP2FcAo17coYNwx/kbFke0EtpmpcW3uRZDhZr8l6iHvMEPSEwVPB5IGY1EpfLecZDJ5GlHOipHwGS7A1k2n09/a7XZoJxbbqWRmJpFI3ITvZdSTjdI3/91B0Vv00I94LRJ5RVZlwcBWxmApeqMMI+Ya0rht4MyoKWPzWoZOPCDv1gEniWlAMSZPMf4dkQdEMt7P8EoExS3KE3q2GNO/G2JM6cbpoK70kI1d7I04/3wAiPRK7y95jTBnFfQubAAAAABJRU5ErkJggg==",
                    PublicationDate = System.DateTimeOffset.Now.AddDays(-2),
                    CategoryName = "Метеор-2",
                    Title = "Евгений Чернов: «Старались переломить игру»",
                    WebUrl = "http://club.example/news/2017-05-10-evgeniy-chernov-staralis-perelomit-igru.htm",
                    PreviewPhotoUrl = "http://pic5.club.example/upload/resize_cache/iblock/b51/820_1300_0/b510fbfbc47e9f55f8fb00838df5331b.jpg?aceaf1de91b124d895dcbe244ac36116"
                },
                new News
                {
                    ID = "8",
                    Type = NewsType.Text,
                    Glyph = "iVBORw0KGgoAAAANSUhEUgAAACQAAAAkCAYAAADhAJiYAAAAAXNSR0IArs4c6QAAAxtJREFUWAnNmD1oU1EUx/M+HAIWggYHQyYHYxKFIHURlDa4umYRNwvq4CYqQmtpUXAQnIqiQ6mDi0NHxRQFF5cs+XLQyUgQ7GALAcmH//8jrzxu7ru+3psmPnjknnPuPeeX8+63FZM8uVxuvtfrlWC6aFlWajAYHJZU01HtoFEL70fHcV7XarWy6MQKKvL5/Ilut/scurmg/gDLZdd1F6rV6lc/xh4QsnK+3+9vIhtHfOMkfvEFtm3bvoxsfWI8D4iZwSf6PGkY/w8TCp/wHDNlU8nPNC0YxmdsMDxj2Rp24PcUpv0gS0V3OJpGWJDGPyBfjMfj65VK5cdIBQ1FoVA43ul0rsL3MnwfEl2QxcpkMk0YTopGyHebzeYjid5YhZh34OShxNEXG7QpiSHGzMj049CF+SYLMzSQBUF29qYEmR0j8ww64hPYZuHoO97Ver3+SlZXpguL640yWQOVDs6OAuYd6szjnUF/OIU5bCObzS6p2kWxaQFxIoPzY2IAQC2aQmkBAWRGhPFlUyhdIM5bPR9C/DWB0gJC560B4r4IEpR1obSAGJhzFPrSgyCEWB5C3RP1KlkbiE6RqaUIUCtYnmZVEEGbEVBEKAuZmgsGVZWNgVTOAzblJBuoFzMG4rzDvhJ0KpYxcVZEXZhsBBQFBkvKCwyAt2EAol4biCv2vzIDmJelUmlBDKqSXZUxzIbM5ACzEmanHjBrGIU38CtdvMPa6maoCIdOmFPonzYajev7haE/XSCer6QPIB6jz9ySGiMotYDwuTbh+6foHzCryMxtUb8fWQsIGfiFA94lBCoDYhdvAzP2FcAo17coYNwx/kbFke0EtpmpcW3uRZDhZr8l6iHvMEPSEwVPB5IGY1EpfLecZDJ5GlHOipHwGS7A1k2n09/a7XZoJxbbqWRmJpFI3ITvZdSTjdI3/91B0Vv00I94LRJ5RVZlwcBWxmApeqMMI+Ya0rht4MyoKWPzWoZOPCDv1gEniWlAMSZPMf4dkQdEMt7P8EoExS3KE3q2GNO/G2JM6cbpoK70kI1d7I04/3wAiPRK7y95jTBnFfQubAAAAABJRU5ErkJggg==",
                    PublicationDate = System.DateTimeOffset.Now.AddDays(-2),
                    CategoryName = "Метеор-2",
                    Title = "Алексей Евсеев: «Мы не боялись соперника»",
                    WebUrl = "http://club.example/news/2017-05-10-aleksey-evseev-my-ne-boyalis-sopernika.htm",
                    PreviewPhotoUrl = "http://pic4.club.example/upload/resize_cache/iblock/247/820_1300_0/2471bb34c4e858a275f3972109fdede0.jpg?f05de142acd27ed8754a2586886d0099"
                },
                new News
                {
                    ID = "9",
                    Type = NewsType.Text,
                    Glyph = "iVBORw0KGgoAAAANSUhEUgAAACQAAAAkCAYAAADhAJiYAAAAAXNSR0IArs4c6QAAAxtJREFUWAnNmD1oU1EUx/M+HAIWggYHQyYHYxKFIHURlDa4umYRNwvq4CYqQmtpUXAQnIqiQ6mDi0NHxRQFF5cs+XLQyUgQ7GALAcmH//8jrzxu7ru+3psmPnjknnPuPeeX8+63FZM8uVxuvtfrlWC6aFlWajAYHJZU01HtoFEL70fHcV7XarWy6MQKKvL5/Ilut/scurmg/gDLZdd1F6rV6lc/xh4QsnK+3+9vIhtHfOMkfvEFtm3bvoxsfWI8D4iZwSf6PGkY/w8TCp/wHDNlU8nPNC0YxmdsMDxj2Rp24PcUpv0gS0V3OJpGWJDGPyBfjMfj65VK5cdIBQ1FoVA43ul0rsL3MnwfEl2QxcpkMk0YTopGyHebzeYjid5YhZh34OShxNEXG7QpiSHGzMj049CF+SYLMzSQBUF29qYEmR0j8ww64hPYZuHoO97Ver3+SlZXpguL640yWQOVDs6OAuYd6szjnUF/OIU5bCObzS6p2kWxaQFxIoPzY2IAQC2aQmkBAWRGhPFlUyhdIM5bPR9C/DWB0gJC560B4r4IEpR1obSAGJhzFPrSgyCEWB5C3RP1KlkbiE6RqaUIUCtYnmZVEEGbEVBEKAuZmgsGVZWNgVTOAzblJBuoFzMG4rzDvhJ0KpYxcVZEXZhsBBQFBkvKCwyAt2EAol4biCv2vzIDmJelUmlBDKqSXZUxzIbM5ACzEmanHjBrGIU38CtdvMPa6maoCIdOmFPonzYajev7haE/XSCer6QPIB6jz9ySGiMotYDwuTbh+6foHzCryMxtUb8fWQsIGfiFA94lBCoDYhdvAzP2FcAo17coYNwx/kbFke0EtpmpcW3uRZDhZr8l6iHvMEPSEwVPB5IGY1EpfLecZDJ5GlHOipHwGS7A1k2n09/a7XZoJxbbqWRmJpFI3ITvZdSTjdI3/91B0Vv00I94LRJ5RVZlwcBWxmApeqMMI+Ya0rht4MyoKWPzWoZOPCDv1gEniWlAMSZPMf4dkQdEMt7P8EoExS3KE3q2GNO/G2JM6cbpoK70kI1d7I04/3wAiPRK7y95jTBnFfQubAAAAABJRU5ErkJggg==",
                    PublicationDate = System.DateTimeOffset.Now.AddDays(-4),
                    CategoryName = "Болельщики",
                    Title = "27 лучших фотографий болельщиц на матче #МетеорТерек",
                    WebUrl = "http://forum.club.example/blogs/devushki-petrovskogo/3157458/",
                    PreviewPhotoUrl = "https://scontent.cdninstagram.com/t51.2885-15/e35/18299341_2140531466173368_6262856044704169984_n.jpg"
                },
                new News
                {
                    ID = "10",
                    Type = NewsType.Text,
                    Glyph = "iVBORw0KGgoAAAANSUhEUgAAACQAAAAkCAYAAADhAJiYAAAAAXNSR0IArs4c6QAAAxtJREFUWAnNmD1oU1EUx/M+HAIWggYHQyYHYxKFIHURlDa4umYRNwvq4CYqQmtpUXAQnIqiQ6mDi0NHxRQFF5cs+XLQyUgQ7GALAcmH//8jrzxu7ru+3psmPnjknnPuPeeX8+63FZM8uVxuvtfrlWC6aFlWajAYHJZU01HtoFEL70fHcV7XarWy6MQKKvL5/Ilut/scurmg/gDLZdd1F6rV6lc/xh4QsnK+3+9vIhtHfOMkfvEFtm3bvoxsfWI8D4iZwSf6PGkY/w8TCp/wHDNlU8nPNC0YxmdsMDxj2Rp24PcUpv0gS0V3OJpGWJDGPyBfjMfj65VK5cdIBQ1FoVA43ul0rsL3MnwfEl2QxcpkMk0YTopGyHebzeYjid5YhZh34OShxNEXG7QpiSHGzMj049CF+SYLMzSQBUF29qYEmR0j8ww64hPYZuHoO97Ver3+SlZXpguL640yWQOVDs6OAuYd6szjnUF/OIU5bCObzS6p2kWxaQFxIoPzY2IAQC2aQmkBAWRGhPFlUyhdIM5bPR9C/DWB0gJC560B4r4IEpR1obSAGJhzFPrSgyCEWB5C3RP1KlkbiE6RqaUIUCtYnmZVEEGbEVBEKAuZmgsGVZWNgVTOAzblJBuoFzMG4rzDvhJ0KpYxcVZEXZhsBBQFBkvKCwyAt2EAol4biCv2vzIDmJelUmlBDKqSXZUxzIbM5ACzEmanHjBrGIU38CtdvMPa6maoCIdOmFPonzYajev7haE/XSCer6QPIB6jz9ySGiMotYDwuTbh+6foHzCryMxtUb8fWQsIGfiFA94lBCoDYhdvAzP2FcAo17coYNwx/kbFke0EtpmpcW3uRZDhZr8l6iHvMEPSEwVPB5IGY1EpfLecZDJ5GlHOipHwGS7A1k2n09/a7XZoJxbbqWRmJpFI3ITvZdSTjdI3/91B0Vv00I94LRJ5RVZlwcBWxmApeqMMI+Ya0rht4MyoKWPzWoZOPCDv1gEniWlAMSZPMf4dkQdEMt7P8EoExS3KE3q2GNO/G2JM6cbpoK70kI1d7I04/3wAiPRK7y95jTBnFfQubAAAAABJRU5ErkJggg==",
                    PublicationDate = System.DateTimeOffset.Now.AddDays(-5),
                    CategoryName = "ЖУРНАЛ «PROМЕТЕОР»",
                    Title = "Анатолий Тимощук: «От успешных подкатов я получал удовольствие не меньше, чем от забитых голов»",
                    WebUrl = "http://club.example/news/2017-05-10-anatoliy-timoshchuk-ot-uspeshnykh-podkatov-ya-poluchal-udovolstvie-ne-menshe-chem-ot-zabitykh-golov.htm",
                    PreviewPhotoUrl = "http://pic1.club.example/upload/resize_cache/iblock/c17/820_1300_0/c17991e827b90fa1e6cd450266dde03c.jpg?8c597935953629ad6233dbf82d4a2080"
                }
            };
        }

        /// <summary>
        /// Waits 300 ms and returns the same article whatever newsId is passed. Text holds a whole
        /// HTML document rather than a fragment, with its own head and inline style. The body is
        /// capped at full width, and images get auto size with max-width and max-height of 100%, so
        /// a picture wider than the viewer scales down instead of forcing horizontal scrolling.
        /// Each doubled quote inside the verbatim string becomes a single double-quote character in
        /// the src attribute. ContentPreviewPhotoUrl and ContentPreviewPhotoUrlAuthor are empty
        /// strings, not null, so a check for a preview photo must test for empty text.
        /// </summary>
        public async Task<NewsContent> LoadNewsContent(string newsId, CancellationToken token)
        {
            // Simulate request delay
            await Task.Delay(300);

            // Define html
            string html = @"<html>
    <head>
        <style>
            body{ font-family: pt-sans; color: #4C4C4C; font-size:14; margin: auto; max-width: 100%; }
            img { width: auto; height: auto; max-width: 100%; max-height: 100%; }
        </style>
    </head>     
    <body>
        <p><b>Подробный рассказ о субботнем сопернике сине-бело-голубых.</b></p>
        <p><img src=""http://pic5.club.example/upload/resize_cache/iblock/c1b/820_1300_0/c1baa6c7be7d41458893e3d4a0945837.jpg?b8b55cd7ee27da6ea4bb61faee2b1f19""/></p>
        <p><b>Неделя перед матчем</b></p>
        <p>После возвращения из ФНЛ и достаточно ровного сезона-2015/16, в нынешней кампании «Крылья» столкнулись с серьезными проблемами. Самарский клуб был вовлечен в борьбу за выживание, сменил главного тренера и до сих пор балансирует на грани падения в ФНЛ – уже второго за последние три года. В прошлом туре «крылышки» обыграли «Урал», располагающийся строчкой выше зоны стыковых матчей, и в теории могут даже догнать екатеринбуржцев, но куда чаще самарцы оглядываются на 15-ю строчку, где от них всего на одно очко отстает «Арсенал».</p>
        <p><b>Главный тренер</b></p>
        <p>По ходу сезона бельгийца Франка Веркаутерена, который вернул команду в Премьер-лигу и провел с ней неплохой прошлый сезон, сменил белорусский специалист Вадим Скрипченко. До октября прошлого года Скрипченко возглавлял «Урал», но после матча с «Тереком», где его команда уступила 1:4, подал в отставку. Пробыв без работы всего месяц, Скрипченко принял «Крылья», которые пытается спасти от вылета из РФПЛ.</p>
        <p><b>Герой</b></p>
        <p>Зимой «Крылья Советов» потеряли несколько игроков основы, причем двое из них, Ибрагим Цаллагов и Йоан Молло, теперь защищают цвета «Метеора». После их ухода самой яркой звездой команды остался итальянский форвард Кристиан Паскуато. Еще в первом круге он обратил на себя внимание не только ведущих клубов Премьер-лиги, но и Серии А, однако зимой остался в Самаре. Паскуато — лидер «Крыльев» по системе «гол+пас», а в последнем матче с «Уралом» отметился забитым мячем и двумя голевыми передачами, причем для этого ему хватило всего одного тайма на поле.</p>
        <p><b>Возможный состав</b></p>
        <p>Лория — Ятченко, Божин, Зотов — Зинков, Бато, Мияйлович, Ткачев, Бруно — Корниленко, Паскуато</p>
        <p>Перед матчем с «Метеором» Скрипченко вряд ли будет менять отлично сработавшую во втором тайме игры против «Урала» схему с тремя защитниками.</p>
    </body>
</html>";

            // Prepare return value
            return new NewsContent
            {
                Text = html,
                ContentPreviewPhotoUrl = "",
                ContentPreviewPhotoUrlAuthor = ""
            };
        }

        /// <summary>
        /// Waits 300 ms and returns one fixed article whatever newsId is passed. It combines the
        /// list metadata of item "3" from LoadNewsInCategory with the same HTML that
        /// LoadNewsContent returns. The fields copy that item: the same ID, Type, Glyph, category,
        /// title, web address and preview photo, and the same 2-hour offset from
        /// DateTimeOffset.Now, so a screen that opens item 3 from the list sees matching header
        /// data. The HTML is written out again here rather than shared, so changing the article
        /// body means editing both string literals. PreviewPhotoUrl equals the image src in the
        /// body, so a view showing both displays the same picture twice.
        /// </summary>
        public async Task<NewsFullContent> LoadNewsFullContent(string newsId, CancellationToken token)
        {
            // Simulate request delay
            await Task.Delay(300);

            // Define html
            string html = @"<html>
    <head>
        <style>
            body{ font-family: pt-sans; color: #4C4C4C; font-size:14; margin: auto; max-width: 100%; }
            img { width: auto; height: auto; max-width: 100%; max-height: 100%; }
        </style>
    </head>     
    <body>
        <p><b>Подробный рассказ о субботнем сопернике сине-бело-голубых.</b></p>
        <p><img src=""http://pic5.club.example/upload/resize_cache/iblock/c1b/820_1300_0/c1baa6c7be7d41458893e3d4a0945837.jpg?b8b55cd7ee27da6ea4bb61faee2b1f19""/></p>
        <p><b>Неделя перед матчем</b></p>
        <p>После возвращения из ФНЛ и достаточно ровного сезона-2015/16, в нынешней кампании «Крылья» столкнулись с серьезными проблемами. Самарский клуб был вовлечен в борьбу за выживание, сменил главного тренера и до сих пор балансирует на грани падения в ФНЛ – уже второго за последние три года. В прошлом туре «крылышки» обыграли «Урал», располагающийся строчкой выше зоны стыковых матчей, и в теории могут даже догнать екатеринбуржцев, но куда чаще самарцы оглядываются на 15-ю строчку, где от них всего на одно очко отстает «Арсенал».</p>
        <p><b>Главный тренер</b></p>
        <p>По ходу сезона бельгийца Франка Веркаутерена, который вернул команду в Премьер-лигу и провел с ней неплохой прошлый сезон, сменил белорусский специалист Вадим Скрипченко. До октября прошлого года Скрипченко возглавлял «Урал», но после матча с «Тереком», где его команда уступила 1:4, подал в отставку. Пробыв без работы всего месяц, Скрипченко принял «Крылья», которые пытается спасти от вылета из РФПЛ.</p>
        <p><b>Герой</b></p>
        <p>Зимой «Крылья Советов» потеряли несколько игроков основы, причем двое из них, Ибрагим Цаллагов и Йоан Молло, теперь защищают цвета «Метеора». После их ухода самой яркой звездой команды остался итальянский форвард Кристиан Паскуато. Еще в первом круге он обратил на себя внимание не только ведущих клубов Премьер-лиги, но и Серии А, однако зимой остался в Самаре. Паскуато — лидер «Крыльев» по системе «гол+пас», а в последнем матче с «Уралом» отметился забитым мячем и двумя голевыми передачами, причем для этого ему хватило всего одного тайма на поле.</p>
        <p><b>Возможный состав</b></p>
        <p>Лория — Ятченко, Божин, Зотов — Зинков, Бато, Мияйлович, Ткачев, Бруно — Корниленко, Паскуато</p>
        <p>Перед матчем с «Метеором» Скрипченко вряд ли будет менять отлично сработавшую во втором тайме игры против «Урала» схему с тремя защитниками.</p>
    </body>
</html>";

            // Prepare return value
            return new NewsFullContent
            {
                ID = "3",
                Type = NewsType.Text,
                Glyph = "iVBORw0KGgoAAAANSUhEUgAAACQAAAAkCAYAAADhAJiYAAAAAXNSR0IArs4c6QAAAxtJREFUWAnNmD1oU1EUx/M+HAIWggYHQyYHYxKFIHURlDa4umYRNwvq4CYqQmtpUXAQnIqiQ6mDi0NHxRQFF5cs+XLQyUgQ7GALAcmH//8jrzxu7ru+3psmPnjknnPuPeeX8+63FZM8uVxuvtfrlWC6aFlWajAYHJZU01HtoFEL70fHcV7XarWy6MQKKvL5/Ilut/scurmg/gDLZdd1F6rV6lc/xh4QsnK+3+9vIhtHfOMkfvEFtm3bvoxsfWI8D4iZwSf6PGkY/w8TCp/wHDNlU8nPNC0YxmdsMDxj2Rp24PcUpv0gS0V3OJpGWJDGPyBfjMfj65VK5cdIBQ1FoVA43ul0rsL3MnwfEl2QxcpkMk0YTopGyHebzeYjid5YhZh34OShxNEXG7QpiSHGzMj049CF+SYLMzSQBUF29qYEmR0j8ww64hPYZuHoO97Ver3+SlZXpguL640yWQOVDs6OAuYd6szjnUF/OIU5bCObzS6p2kWxaQFxIoPzY2IAQC2aQmkBAWRGhPFlUyhdIM5bPR9C/DWB0gJC560B4r4IEpR1obSAGJhzFPrSgyCEWB5C3RP1KlkbiE6RqaUIUCtYnmZVEEGbEVBEKAuZmgsGVZWNgVTOAzblJBuoFzMG4rzDvhJ0KpYxcVZEXZhsBBQFBkvKCwyAt2EAol4biCv2vzIDmJelUmlBDKqSXZUxzIbM5ACzEmanHjBrGIU38CtdvMPa6maoCIdOmFPonzYajev7haE/XSCer6QPIB6jz9ySGiMotYDwuTbh+6foHzCryMxtUb8fWQsIGfiFA94lBCoDYhdvAzP2FcAo17coYNwx/kbFke0EtpmpcW3uRZDhZr8l6iHvMEPSEwVPB5IGY1EpfLecZDJ5GlHOipHwGS7A1k2n09/a7XZoJxbbqWRmJpFI3ITvZdSTjdI3/91B0Vv00I94LRJ5RVZlwcBWxmApeqMMI+Ya0rht4MyoKWPzWoZOPCDv1gEniWlAMSZPMf4dkQdEMt7P8EoExS3KE3q2GNO/G2JM6cbpoK70kI1d7I04/3wAiPRK7y95jTBnFfQubAAAAABJRU5ErkJggg==",
                PublicationDate = System.DateTimeOffset.Now.AddHours(-2),
                CategoryName = "Дайджест",
                Title = "Путеводитель по «Крыльям Советов»: юбилей, борьба за выживание, визит «Ленинграда» и другие факты",
                WebUrl = "http://club.example/news/2017-05-12-putevoditel-po-krylyam-sovetov-yubiley-borba-za-vyzhivanie-vizit-leningrada-i-drugie-fakty.htm",
                PreviewPhotoUrl = "http://pic5.club.example/upload/resize_cache/iblock/c1b/820_1300_0/c1baa6c7be7d41458893e3d4a0945837.jpg?b8b55cd7ee27da6ea4bb61faee2b1f19",
                Text = html
            };
        }

        #endregion
    }
}
