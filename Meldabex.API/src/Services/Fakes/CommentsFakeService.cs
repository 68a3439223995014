/*
 * Serves ICommentsService from an in-memory list instead of a server. Each call waits 600 ms
 * first. The constructor seeds 99 comments, and all three methods read or change that one shared
 * list. LoadComments pages through it using the id of the last comment already shown. SendComment
 * appends to the end of the list, and Vote changes a comment's Rating in place.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;
using Meldabex.API.Models;

namespace Meldabex.API.Services.Fakes
{
    public class CommentsFakeService : ICommentsService
    {
        /// <summary>
        /// Keeps insertion order, which LoadComments paging relies on. Comments added by
        /// SendComment therefore appear only after all the seeded ones.
        /// </summary>
        List<CommentModel> comments;

        public CommentsFakeService()
        {
            comments = new List<CommentModel>
            {
                new CommentModel
                {
                    Id = "1",
                    Username = "Pyotr Verkhovensky",
                    Rating = 3.7,
                    Text = "Второй матч кряду красивые @user nick ,голы и очередной шаг к «лучшему бомбардиру». Поздравляю с первым чемпионством в составе Зенита! Желаю, чтобы их было как можно больше.",
                    PublicationDate = DateTimeOffset.Now,
                    UserAvatar = "https://image.shutterstock.com/z/stock-photo-beautiful-young-man-in-casual-clothes-make-selfie-on-a-background-of-white-brick-wall-367364342.jpg"
                },
                new CommentModel
                {
                    Id = "2",
                    Username = "Nikolai Stavrogin",
                    Text = "@Pyotr Verkhovensky, Ага",
                    Rating = 2,
                    PublicationDate = new DateTimeOffset(new DateTime(2017, 8, 16, 13, 43, 00)),
                    UserAvatar = "https://image.shutterstock.com/z/stock-photo-beautiful-young-man-in-casual-clothes-make-selfie-on-a-background-of-white-brick-wall-367364342.jpg"
                },
                new CommentModel
                {
                    Id = "3",
                    Username = "Nikolai_Stavrogin",
                    Text = "Надо признать, @anatol.kuragin что во втором тайме пришлось понервничать. И тем не менее с победой, сине-бело-голубые! Отрыв в восемь очков сохранен, и это очень хорошо!",
                    PublicationDate = new DateTimeOffset(new DateTime(2017, 8, 16, 12, 03, 00)),
                    UserAvatar = "https://image.shutterstock.com/z/stock-photo-beautiful-young-man-in-casual-clothes-make-selfie-on-a-background-of-white-brick-wall-367364342.jpg"
                }
            };

            // One shared Random supplies the dates. The ratings instead use a new Random for each
            // value.
            var random = new Random();
            // Generates ids "4" to "99", which is 96 comments, for 99 in total.
            for (int i = 4; i < 100; i++)
            {
                // Rating is Next(20) divided by Next(10)+1, so it lies between 0 and 19 and the
                // divisor is never zero. Dates fall in 2000–2017, and the day is capped at 28, so
                // every month gives a valid date.
                comments.Add(new CommentModel
                {
                    Id = i.ToString(),
                    Username = $"Meldabex_test #{i}",
                    Text = "Рондон! Бил головой на опережение после навеса Смольникова. Немного неточно!, Рондон! Бил головой на опережение после навеса Смольникова.",
                    Rating = (double)new Random().Next(20) / (double)(new Random().Next(10) + 1),
                    PublicationDate = new DateTimeOffset(new DateTime(2000 + random.Next(18), 1 + random.Next(12), 1 + random.Next(28), random.Next(24), random.Next(60), random.Next(60))),
                    UserAvatar = "https://image.shutterstock.com/z/stock-photo-beautiful-young-man-in-casual-clothes-make-selfie-on-a-background-of-white-brick-wall-367364342.jpg"
                });
            }

        }

        public async Task<List<CommentModel>> LoadComments(string id, CommentContentType type,
            string lastCommentID, int count, CancellationToken cancellationToken)
        {
            // This delay runs before any lookup, so even an empty result takes 600 ms.
            await Task.Delay(600);
            var lastComment = lastCommentID == null ? null : comments.FirstOrDefault(t => t.Id == lastCommentID);
            // A null id or an unknown id both return the first page.
            if (lastCommentID == null || lastComment == null)
            {
                return comments.Take(count).ToList();
            }
            // Example: lastCommentID "5" is at index 4, so the page starts at "6". With count 3
            // the result is "6", "7" and "8". Near the end of the list it returns fewer items, or
            // none.
            return comments.Skip(comments.IndexOf(lastComment) + 1).Take(count).ToList();
        }

        public async Task SendComment(CommentPostModel message, CancellationToken cancellationToken)
        {
            await Task.Delay(600);
            // The new comment gets a GUID id, so its position in the list, not its id, decides
            // which page it appears on.
            comments.Add(new CommentModel
            {
                Id = Guid.NewGuid().ToString(),
                Rating = 0,
                PublicationDate = DateTimeOffset.Now,
                Text = message.Text,
                Username = "anatol.kuragin",
                UserAvatar = "https://image.shutterstock.com/z/stock-photo-beautiful-young-man-in-casual-clothes-make-selfie-on-a-background-of-white-brick-wall-367364342.jpg"
            });
        }

        public async Task<CommentVoteResultModel> Vote(CommentVoteModel model, CancellationToken cancellationToken)
        {
            // Any VoteType other than Up counts as -1.
            var rating = model.VoteType == CommentVoteType.Up ? 1 : -1;
            await Task.Delay(600);

            var comment = comments.FirstOrDefault(t => t.Id == model.CommentId);
            if (comment != null)
            {
                comment.Rating += rating;
            }

            // When no comment matches, nothing is changed and the rating returned is -999.999.
            return new CommentVoteResultModel { Rating = comment?.Rating ?? -999.999 };
        }
    }
}
