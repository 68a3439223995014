/*
 * Keeps one in-memory list of chat messages that serves as a match feed: callers can page through
 * it, fetch newer entries and post new ones. The constructor fills the list once with three fixed
 * messages (ids "1" to "3") and then generated ones. Position in the list sets feed order, with
 * index 0 as the newest. LoadMatchMessages moves toward the end of the list after a cursor id,
 * LoadNewMatchMessages returns what sits before the cursor, and SendMatchMessages inserts at the
 * front. matchId is never read, so every match sees the same list.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;
using Meldabex.API.Models;
using Meldabex.API.Services;

namespace Meldabex.API.Services.Fakes
{
    public class MatchMessengerFakeService : IMatchMessengerService
    {
        #region Private / Protected fields
        /// <summary>
        /// Shared by all three methods. List position, not PublicationDate, decides what each
        /// paging call returns.
        /// </summary>
        List<MessengerMessage> messages;
        #endregion

        #region Constructors
        public MatchMessengerFakeService()
        {
            messages = new List<MessengerMessage>()
            {
                new MessengerMessage()
                {
                    Id = "1",
                    Username = "Pyotr Verkhovensky",
                    Text = "Второй матч кряду красивые @user nick ,голы и очередной шаг к «лучшему бомбардиру». Поздравляю с первым чемпионством в составе Зенита! Желаю, чтобы их было как можно больше.",
                    UserOnMatch = true,
                    PublicationDate = DateTimeOffset.Now,
                    PhotoUrl = "https://image.shutterstock.com/z/stock-photo-beautiful-young-man-in-casual-clothes-make-selfie-on-a-background-of-white-brick-wall-367364342.jpg"
                },
                new MessengerMessage()
                {
                    Id = "2",
                    Username = "Nikolai Stavrogin",
                    Text = "@Pyotr Verkhovensky, Ага",
                    UserOnMatch = false,
                    PublicationDate = new DateTime(year: 2017, month: 08, day: 16, hour: 13, minute: 43, 0),
                    PhotoUrl = "https://image.shutterstock.com/z/stock-photo-beautiful-young-man-in-casual-clothes-make-selfie-on-a-background-of-white-brick-wall-367364342.jpg"
                },
                new MessengerMessage()
                {
                    Id = "3",
                    Username = "Nikolai_Stavrogin",
                    Text = "Надо признать, @anatol.kuragin что во втором тайме пришлось понервничать. И тем не менее с победой, сине-бело-голубые! Отрыв в восемь очков сохранен, и это очень хорошо!",
                    UserOnMatch = true,
                    PublicationDate = new DateTime(year: 2017, month: 08, day: 16, hour: 12, minute: 03, 0),
                    PhotoUrl = "https://image.shutterstock.com/z/stock-photo-beautiful-young-man-in-casual-clothes-make-selfie-on-a-background-of-white-brick-wall-367364342.jpg"
                }
            };


            var rnd = new Random();
            // Adds 996 messages with ids "4" to "999", continuing the numbering of the fixed
            // entries.
            for (var i = 4; i < 1000; i++)
            {
                // Dates are random, with years 2000 to 2017 from Next(18) and days 1 to 28 so
                // every month gives a valid date. As a result, list order does not follow date
                // order.
                messages.Add(new MessengerMessage()
                {
                    Id = i.ToString(),
                    Username = $"Meldabex_test #{i}",
                    Text = "Рондон! Бил головой на опережение после навеса Смольникова. Немного неточно!, Рондон! Бил головой на опережение после навеса Смольникова.",
                    UserOnMatch = true,
                    PublicationDate = new DateTime(2000 + rnd.Next(18), 1+rnd.Next(12),1+ rnd.Next(28),rnd.Next(24),rnd.Next(60),rnd.Next(60)),
                    PhotoUrl = "https://image.shutterstock.com/z/stock-photo-beautiful-young-man-in-casual-clothes-make-selfie-on-a-background-of-white-brick-wall-367364342.jpg"
                });
            }
        
        }
        #endregion

        #region Public / Protected methods
        public async Task<List<MessengerMessage>> LoadMatchMessages(string matchId, string lastCommentID, int count, CancellationToken cancellationToken)
        {
            // A null cursor asks for the first page, which is the first count items from the top.
            if (lastCommentID == null)
            {
                return messages.Take(count).ToList();
            }
            var item = messages.FirstOrDefault(t => t.Id == lastCommentID);
            if (item != null)
            {
                // Returns up to count items after the cursor. For example, cursor "3" is at index
                // 2, so count 20 returns ids "4" to "23". A cursor at the last item gives an empty
                // list.
                return messages.Skip(messages.IndexOf(item) + 1).Take(count).ToList();
            }
            // An id that is not in the list gives null, not an empty list.
            return null;
        }

        public async Task<List<MessengerMessage>> LoadNewMatchMessages(string matchId, string lastCommentID, CancellationToken cancellationToken)
        {
            await Task.Delay(300);
            var item = messages.FirstOrDefault(t => t.Id == lastCommentID);
            if (item != null)
            {
                // Returns every item above the cursor. For example, cursor "3" at index 2 gives
                // ids "1" and "2", plus any messages sent since. A cursor at index 0 gives an
                // empty list.
                return messages.Take(messages.IndexOf(item)).ToList();
            }
            return null;
        }

        public async Task<MessengerMessage> SendMatchMessages(MessengerPostMessage message, CancellationToken cancellationToken)
        {
            var ms = new MessengerMessage() 
            { 
                Id = Guid.NewGuid().ToString(), 
                PhotoUrl = "",
                PublicationDate = DateTimeOffset.Now,
                Text = message.Text, 
                Username = $"Test_USER",
                UserOnMatch = false
            };
            await Task.Delay(300);
            // Putting the message at index 0 means a later LoadNewMatchMessages call with the
            // previous top id will return it.
            messages.Insert(0, ms);
            return ms;
        }

        #endregion
    }
}
