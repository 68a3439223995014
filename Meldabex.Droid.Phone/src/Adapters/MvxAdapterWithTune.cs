/*
 * Adds two hooks to a list adapter. A Tune callback receives every view the base produces,
 * together with its position and the items source. A click callback receives the data context of
 * the clicked row, with the adapter itself acting as the click listener.
 */
namespace Meldabex.Droid.Phone.Adapters;

using System.Collections;
using Android.Content;
using Android.Views;
using MvvmCross.Platforms.Android.Binding.Views;

public class MvxAdapterWithTune : MvxAdapterWithChangedEvent, View.IOnClickListener
{
    public ItemClickDelegate? OnItemClick { get; set; }

    public TuneViewDelegate? Tune { get; set; }

    public bool ItemsClickable { get; set; } = true;

    public MvxAdapterWithTune(Context context) : base(context)
    {
    }

    protected MvxAdapterWithTune(nint javaReference, Android.Runtime.JniHandleOwnership transfer) : base(javaReference, transfer)
    {
    }

    public override View GetView(int position, View? convertView, ViewGroup? parent)
    {
        var view = base.GetView(position, convertView, parent)!;
        Tune?.Invoke(view, position, convertView, parent, ItemsSource);
        return view;
    }

    protected override View? GetView(int position, View? convertView, ViewGroup? parent, int templateId)
    {
        var view = base.GetView(position, convertView, parent, templateId)!;
        // Turning this off only stops wiring new views; views that already got the listener keep
        // it.
        if (ItemsClickable)
        {
            view.SetOnClickListener(this);
        }
        return view;
    }

    public void OnClick(View? view)
    {
        // Clicks are ignored when the view's Tag is not an MvvmCross list item view or when no
        // handler is set.
        if (view?.Tag is IMvxListItemView itemView && OnItemClick != null)
        {
            OnItemClick(itemView.DataContext);
        }
    }


    public delegate void ItemClickDelegate(object item);

    public delegate void TuneViewDelegate(View createdView, int position, View? convertView, ViewGroup? parent, IEnumerable? ItemsSource);
}
