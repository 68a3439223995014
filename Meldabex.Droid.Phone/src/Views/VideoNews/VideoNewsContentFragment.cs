/*
 * Shows one video story as the header of a comment list. The base comment fragment supplies the
 * list; this class gives it a comment adapter with a header layout and a second layout, and binds
 * the header when the adapter creates it. The header's video, preview and text fields are bound to
 * the view model. It also holds a horizontal tag list whose rows come from
 * VideoNewsTagItemViewHolder and whose taps go to SelectionTagChangedCommand. Only the top label
 * is set directly from resources.
 */
using Android.OS;
using Android.Views;
using Android.Widget;
using AndroidX.RecyclerView.Widget;
using MvvmCross.DroidX.RecyclerView;
using MvvmCross.Platforms.Android.Binding.BindingContext;
using Meldabex.Core.Resources.VideoNews;
using Meldabex.Core.ViewModels.PhotoNews.Items;
using Meldabex.Core.ViewModels.VideoNews.VideoNewsContent;
using Meldabex.Droid.Phone.Adapters;
using Meldabex.Droid.Phone.Adapters.TemplateSelectors;
using Meldabex.Droid.Phone.Base.Controls;
using Meldabex.Droid.Phone.Base.Controls.GlideLoader;
using Meldabex.Droid.Phone.Views.Comments;

namespace Meldabex.Droid.Phone.Views.VideoNews
{
    /// <summary>
    /// Single video story: the video with its preview, title, category, date, description,
    /// author and tags as the header of the comment list.
    /// </summary>
    public class VideoNewsContentFragment : MeldabexCommonCommentFragment<VideoNewsContentViewModel>
    {
        /// <summary>
        /// Inflates the videonewscontent layout and asks for a white status bar.
        /// </summary>
        public VideoNewsContentFragment() : base(Resource.Layout.videonewscontent)
        {
            StatusBarType = Enums.StatusBarType.White;
        }

        public override void OnViewCreated(View view, Bundle savedInstanceState)
        {
            base.OnViewCreated(view, savedInstanceState);
            // The label text comes once from the resources and is not bound, so it stays the same
            // whatever the view model holds.
            view.FindViewById<TextView>(Resource.Id.videonewscontent_top_lable).Text = VideoNewsResources.Title;
        }

        protected override void SetupMvxRecyclerView(MvxRecyclerView recycler)
        {
            // ShowHeaderWhenEmpty keeps the story on screen when there are no comments, and
            // TuneHeaderView hands the header view to BindHeader once it is made.
            recycler.Adapter = new CommentMvxRecyclerAdapter(
                BindingContext,
                ViewModel,
                Resource.Layout.videonewscontent_header,
                Resource.Layout.nodata_news)
            {
                ShowHeaderWhenEmpty = true,
                TuneHeaderView = BindHeader
            };
        }

        /// <summary>
        /// The story is the list header: its views are bound to the view model once the header is
        /// made.
        /// </summary>
        private void BindHeader(View header)
        {
            var previewImageView = header.FindViewById<GlideImageView>(Resource.Id.previewImageView);
            var videoWebView = header.FindViewById<MvxWebView>(Resource.Id.videoWebView);
            var titleTextView = header.FindViewById<TextView>(Resource.Id.titleTextView);
            var categoryTextView = header.FindViewById<TextView>(Resource.Id.categoryTextView);
            var dateTextView = header.FindViewById<TextView>(Resource.Id.dateTextView);
            var descriptionTextView = header.FindViewById<TextView>(Resource.Id.descriptionTextView);
            var authorTextView = header.FindViewById<TextView>(Resource.Id.authorTextView);
            var tagsRecyclerView = header.FindViewById<MvxRecyclerView>(Resource.Id.tagsRecyclerView);

            // Horizontal and not reversed, so tags run from the start edge in list order.
            tagsRecyclerView.SetLayoutManager(new LinearLayoutManager(Context, (int)Orientation.Horizontal, false));
            // The bindable adapter makes the tag rows as the selector's VideoNewsTagItemViewHolder.
            tagsRecyclerView.Adapter = new RecycleViewBindableAdapter((IMvxAndroidBindingContext)BindingContext);
            // Only TagItemVM rows are registered, each using the item_videonews_tag layout.
            tagsRecyclerView.ItemTemplateSelector = new TemplateSelector()
                .AddElement<TagItemVM, VideoNewsTagItemViewHolder>(Resource.Layout.item_videonews_tag);

            // The set is disposed as the method ends, and that is when the bindings described
            // below are applied.
            using var set = CreateBindingSet();
            set.Bind(previewImageView).For(v => v.ImageUrl).To(vm => vm.PreviewPhotoUrl);
            set.Bind(videoWebView).For(v => v.WebUrl).To(vm => vm.VideoUrl);
            set.Bind(titleTextView).For(v => v.Text).To(vm => vm.Title);
            set.Bind(categoryTextView).For(v => v.Text).To(vm => vm.CategoryName);
            set.Bind(dateTextView).For(v => v.Text).To(vm => vm.PublicationDate);
            set.Bind(descriptionTextView).For(v => v.Text).To(vm => vm.Description);
            set.Bind(authorTextView).For(v => v.Text).To(vm => vm.Author);
            // Tags supplies the rows, and a tap on a row is sent to SelectionTagChangedCommand
            // with that row's item.
            set.Bind(tagsRecyclerView).For(v => v.ItemsSource).To(vm => vm.Tags);
            set.Bind(tagsRecyclerView).For(v => v.ItemClick).To(vm => vm.SelectionTagChangedCommand);
        }
    }
}
