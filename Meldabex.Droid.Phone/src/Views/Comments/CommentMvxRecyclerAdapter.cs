/*
 * Adds comment-specific view holders to the paging recycler adapter. The constructor reads the
 * current activity's screen width once and hands it to every CommentsItemViewHolder it creates.
 * Each holder gets its own binding context, and its clicks and long clicks run the adapter's item
 * commands with the bound item. After the base binding, OnBindViewHolder tells the holder to
 * render its text.
 */
using Android.Graphics;
using Android.Runtime;
using Android.Views;
using AndroidX.RecyclerView.Widget;
using MvvmCross;
using MvvmCross.Binding.BindingContext;
using MvvmCross.Platforms.Android;
using MvvmCross.Platforms.Android.Binding.BindingContext;
using MvvmCross.Platforms.Android.Views;
using Meldabex.Core.ViewModels;
using Meldabex.Core.ViewModels.Comment;
using Meldabex.Droid.Phone.Adapters;
using Android.Views.InputMethods;

namespace Meldabex.Droid.Phone.Views.Comments;

public class CommentMvxRecyclerAdapter : PagingMvxRecyclerAdapter
{
    /// <summary>
    /// Screen width in pixels, taken from the top activity's default display. It stays 0 if no
    /// activity was available when the adapter was built.
    /// </summary>
    private int _screenWight;

    public CommentMvxRecyclerAdapter(IMvxBindingContext bindingContext, RefreshViewModel vm, int headerLayout = HeaderLayoutNotUsed, int footerLayout = Resource.Layout.loadmore_footer)
        : base(bindingContext, vm, headerLayout, footerLayout)
    {
        ItemViewHolderCreator = CommentsViewHolderCreator;

        var context = Mvx.IoCProvider.Resolve<IMvxAndroidCurrentTopActivity>().Activity;
        if (context != null)
        {
            var display = context.WindowManager.DefaultDisplay;
            var size = new Point();
            display.GetSize(size);
            _screenWight = size.X;
        }
    }

    private RecyclerView.ViewHolder CommentsViewHolderCreator(ViewGroup parent, int viewType)
    {
        // A fresh binding context per holder gives each row its own DataContext, which the click
        // handlers read when the click happens.
        var bindingContext = new MvxAndroidBindingContext(parent.Context, BindingContext.LayoutInflaterHolder);
        var vh = new CommentsItemViewHolder(_screenWight, InflateViewForHolder(parent, viewType, bindingContext), bindingContext);

        vh.Click += (_, _) =>
        {
            // The data context is read at click time, so a recycled holder runs the command for
            // the item it currently shows.
            ItemClick?.Execute(vh.BindingContext.DataContext);
        };
        vh.LongClick += (_, _) =>
        {
            ItemLongClick?.Execute(vh.BindingContext.DataContext);
        };
        return vh;
    }

    public override void OnBindViewHolder(RecyclerView.ViewHolder holder, int position)
    {
        // The base binding runs first, so SetContentText sees the DataContext for this position.
        base.OnBindViewHolder(holder, position);
        if (holder is CommentsItemViewHolder commentHolder)
        {
            commentHolder.SetContentText();
        }
    }
}
