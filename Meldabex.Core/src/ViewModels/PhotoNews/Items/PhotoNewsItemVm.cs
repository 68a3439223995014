/*
 * Extends the news list item with photo-news counters. Model hides the base one with the PhotoNews
 * type, while the base still receives the same object.
 */
using Meldabex.API.Models;
using Meldabex.Core.ViewModels.News.Items;

namespace Meldabex.Core.ViewModels.PhotoNews.Items
{
    public class PhotoNewsItemVm : NewsItemVm
    {
        internal new API.Models.PhotoNews Model { get; private set; }

        private int _viewsCount;

        public int ViewsCount
        {
            get => _viewsCount;
            set => SetProperty(ref _viewsCount, value);
        }

        private int _commentCount;

        public int CommentCount
        {
            get => _commentCount;
            set => SetProperty(ref _commentCount, value);
        }

        private bool _hasComments;

        public bool HasComments
        {
            get => _hasComments;
            set => SetProperty(ref _hasComments, value);
        }

        public PhotoNewsItemVm(API.Models.PhotoNews model) : base(model)
        {
            Model = model;

            ViewsCount = 0;
            CommentCount = model.CommentsCount ?? 0;
            // Derived once here: setting CommentCount later does not update HasComments, e.g.
            // CommentsCount null gives 0 and false, 3 gives 3 and true.
            HasComments = CommentCount != 0;
        }
    }
}
