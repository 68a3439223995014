using Android.OS;
using Android.Views;
using MvvmCross.DroidX.RecyclerView;
using Meldabex.Core.ViewModels.Comment;
using Meldabex.Droid.Phone.Views._base;

namespace Meldabex.Droid.Phone.Views.Comments
{
    /// <summary>
    /// Base of the screens with a comment list under their content (photo and video stories): the
    /// layout's recycler shows the view model's comments; each screen gives the recycler its
    /// adapter, with the story itself as the list header.
    /// </summary>
    public abstract class MeldabexCommonCommentFragment<TViewModel> : MeldabexCommonFragment<TViewModel> where TViewModel : BaseCommentsViewModel
    {
        protected MeldabexCommonCommentFragment(int layoutId) : base(layoutId)
        {
        }

        public override void OnViewCreated(View view, Bundle savedInstanceState)
        {
            base.OnViewCreated(view, savedInstanceState);

            var recycler = view.FindViewById<MvxRecyclerView>(Resource.Id.recyclerView);
            // The adapter is set before the binding, so the comments go to the screen's adapter.
            SetupMvxRecyclerView(recycler);

            using var set = CreateBindingSet();
            set.Bind(recycler).For(v => v.ItemsSource).To(vm => vm.CommentsItems);
        }

        /// <summary>
        /// Gives the comment recycler its adapter (and the header the screen shows above the
        /// comments).
        /// </summary>
        protected abstract void SetupMvxRecyclerView(MvxRecyclerView recycler);
    }
}
