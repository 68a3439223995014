/*
 * Generic card view holder that adds typed access to the bound view model and a shortcut for
 * creating a binding set typed to this holder and TViewModel.
 */
using Android.Views;
using MvvmCross.Binding.BindingContext;
using MvvmCross.DroidX.RecyclerView;
using MvvmCross.Platforms.Android.Binding.BindingContext;
using MvvmCross.ViewModels;
using Meldabex.Droid.Phone.Base.Controls;

namespace Meldabex.Droid.Phone.Adapters.ViewHolders
{
	public abstract class CardViewHolder<TViewModel> : CardViewHolder where TViewModel : MvxNotifyPropertyChanged
	{
		protected CardViewHolder(View view, IMvxAndroidBindingContext context) : base(view, context)
		{
		}

		/// <summary>
		/// The "as" cast returns null when DataContext is unset or is a different type.
		/// </summary>
		public TViewModel ViewModel => DataContext as TViewModel;

		protected MvxFluentBindingDescriptionSet<CardViewHolder<TViewModel>, TViewModel> CreateBindingSet()
			=> this.CreateBindingSet<CardViewHolder<TViewModel>, TViewModel>();
	}
}
