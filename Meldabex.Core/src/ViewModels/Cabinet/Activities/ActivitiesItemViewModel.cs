/*
 * Turns one UserActivity into the display values of a list row. Every value is copied once in the
 * constructor; later changes to the model are not reflected unless the setters are called.
 */
using MvvmCross.ViewModels;
using Meldabex.API.Models;

namespace Meldabex.Core.ViewModels.Cabinet.Activities
{
    public class ActivitiesItemViewModel : MvxViewModel
    {
        #region properties

        public UserActivity Model { get; private set; }

        string _title;
        public string Title
        {
            get { return _title; }
            set { SetProperty(ref _title, value); }
        }

        string _text;
        public string Text
        {
            get { return _text; }
            set { SetProperty(ref _text, value); }
        }

        string _date;
        public string Date
        {
            get { return _date; }
            set { SetProperty(ref _date, value); }
        }

        int _commentsCount;
        public int CommentsCount
        {
            get { return _commentsCount; }
            set { SetProperty(ref _commentsCount, value); }
        }

        double _rating;
        public double Rating
        {
            get { return _rating; }
            set { SetProperty(ref _rating, value); }
        }

        bool _positive;
        public bool Positive
        {
            get { return _positive; }
            set { SetProperty(ref _positive, value); }
        }

        #endregion

        #region constructors

        public ActivitiesItemViewModel(UserActivity model)
        {
            Model = model;
            Title = model.ActivityDescription;
            Text = model.Text;
            Date = model.PublicationDate.ToPrettyDateAndTimeString();
            Rating = model.Rating; 
            // The reply count is shown as CommentsCount.
            CommentsCount = model.Replies;
            // Zero counts as positive: a rating of 0 gives true, and -1.5 gives false.
            Positive = Rating >= 0;
        }

        #endregion
    }
}
