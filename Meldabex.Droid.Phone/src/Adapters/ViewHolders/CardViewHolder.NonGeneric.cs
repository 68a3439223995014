using Android.Views;
using MvvmCross.DroidX.RecyclerView;
using MvvmCross.Platforms.Android.Binding.BindingContext;

namespace Meldabex.Droid.Phone.Adapters.ViewHolders
{
	/// <summary>
	/// Base of the app's list rows. When the holder is made, DoInit finds the row's views and
	/// BindData makes its bindings; the item comes later, as DataContext, and the bindings follow it.
	/// </summary>
	public class CardViewHolder : MvxRecyclerViewHolder
	{
		public CardViewHolder(View view, IMvxAndroidBindingContext context) : base(view, context)
		{
			DoInit(view);
			BindData();
		}

		/// <summary>
		/// The adapter position the holder was last bound to, set by the adapter that binds it.
		/// </summary>
		public int CurrentPosition { get; set; }

		protected virtual void DoInit(View view)
		{
		}

		protected virtual void BindData()
		{
		}
	}
}
