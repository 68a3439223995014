/*
 * Feeds match chat messages to a RecyclerView and asks the view model for more messages as the
 * user nears the end of the list. Every holder is built by the creator below, which receives the
 * screen width read once in the constructor. After the base binding sets a holder's data,
 * OnBindViewHolder sets that holder's divider and message text.
 */
using System;
using Android.Views;
using AndroidX.RecyclerView.Widget;
using MvvmCross.Base;
using MvvmCross.Binding.BindingContext;
using MvvmCross.Binding.Extensions;
using MvvmCross.Platforms.Android.Binding.BindingContext;
using Meldabex.Core.ViewModels.Matches.Match.Pages.Messenger;
using Meldabex.Droid.Phone.Base;
using Meldabex.Droid.Phone.Base.Adapters;

namespace Meldabex.Droid.Phone.Views.Matches.Match.Messenger
{
    [Obsolete]
    public class MatchMessengerRecyclerAdapter : MvxRecyclerAdapterWithHeaderAndFooter
    {
        private int _screenWight;
        /// <summary>
        /// Number of trailing rows that trigger loading more; with the default 1, only the last
        /// message does.
        /// </summary>
        public int LoadMoreOffset { get; set; } = 1;
        protected MatchMessengerPageViewModel _vm;
        
        public MatchMessengerRecyclerAdapter(IMvxBindingContext bindingContext, MatchMessengerPageViewModel vm, int headerLayout = HeaderLayoutNotUsed, int footerLayout = FooterLayoutNotUsed)
            : base(bindingContext, headerLayout, footerLayout, useFooter: false)
        {
            _vm = vm;

            ItemViewHolderCreator = MatchMessageHolderCreator;

            // Width comes from the current top activity's default display, read once; later
            // rotation does not update it.
            Android.Views.Display display = MvvmCross.Mvx.IoCProvider.Resolve<MvvmCross.Platforms.Android.IMvxAndroidCurrentTopActivity>().Activity.WindowManager.DefaultDisplay;
            Android.Graphics.Point size = new Android.Graphics.Point();
            display.GetSize(size);
            _screenWight = size.X;
        }
        
        public override object GetItem(int position)
        {
            // With 20 items, offset 1 and no footer, positions 19 and up trigger; the view model
            // flags stop a second request while one is running or when nothing is left.
            if (position >= ItemsSource.Count() - LoadMoreOffset - (UseFooter ? 1 : 0) && _vm.CanLoadMore
                && !_vm.LoadingMore && _vm.MoreCommand.CanExecute())
            {
                _vm.MoreCommand?.Execute();
            }
            return base.GetItem(position);
        }
        
        RecyclerView.ViewHolder MatchMessageHolderCreator(ViewGroup parent, int viewType)
        {
            var bindingContext = new MvxAndroidBindingContext(parent.Context, BindingContext.LayoutInflaterHolder);

            // A blank view is kept if inflation throws, so a holder is still returned and the list
            // keeps working.
            var view = new View(parent.Context);
            
            try
            {
                view = InflateViewForHolder(parent, viewType, bindingContext);
            }
            catch (Exception ex)
            {
                ex.BuildAllMessagesAndStackTrace();
            }
            
            var vh = new MessengerItemViewHolder(_screenWight, view, bindingContext);
            // The data context is read when the click happens, so a recycled holder reports the
            // item it currently shows.
            vh.Click += (_, __) => ItemClick?.Execute(vh.BindingContext.DataContext);
            vh.LongClick += (_, __) => ItemLongClick?.Execute(vh.BindingContext.DataContext);

            return vh;
        }

        public override void OnBindViewHolder(RecyclerView.ViewHolder holder, int position)
        {
            // Base binding runs first so the holder's DataContext is the item at this position
            // before the text is set.
            base.OnBindViewHolder(holder, position);

            if (holder is not MessengerItemViewHolder messengerHolder)
                return;

            // The first row has no divider above the rest.
            messengerHolder.SetBottomDeviderVisibility(position != 0);
            messengerHolder.SetContentText();
        }
    }
}
