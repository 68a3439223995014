/*
 * Keeps Google Map markers in step with a bound item collection. Setting ItemsSource rebuilds all
 * markers. When the collection raises change notifications, it is subscribed to weakly, so later
 * adds, removes and resets are applied one change at a time. Subclasses supply how an item becomes
 * a marker and how markers are removed. The base class never adds to MarkerWrappers; it only
 * iterates and clears it.
 */
using System.Collections;
using System.Collections.Specialized;
using Android.Gms.Maps;
using MvvmCross;
using MvvmCross.Exceptions;
using MvvmCross.WeakSubscription;

namespace Meldabex.Droid.Phone.Base.Map;

public abstract class MarkerSet<TItem, TMarker> where TItem : class where TMarker : class
{
    /// <summary>
    /// Subscription to the current source's change events; it is disposed before any new source is
    /// taken.
    /// </summary>
    private IDisposable _token;

    protected readonly GoogleMap _map;
    private IEnumerable _itemsSource;

    public IEnumerable ItemsSource
    {
        get => _itemsSource;
        set
        {
            // Assigning the same reference again does nothing, so no rebuild happens.
            if (_itemsSource == value)
            {
                return;
            }

            if (_token != null)
            {
                _token.Dispose();
                _token = null;
            }

            _itemsSource = value;

            if (_itemsSource is INotifyCollectionChanged incc)
            {
                // Weak subscription: the source holds no strong reference back to this set.
                _token = incc.WeakSubscribe(HandleChangedMessage);
            }

            ReloadAll();
        }
    }

    public List<TMarker> MarkerWrappers { get; private set; }

    public MarkerSet(GoogleMap map)
    {
        _map = map;
        MarkerWrappers = new List<TMarker>();
    }

    protected abstract void AddMarker(TItem item);

    protected abstract void RemoveMarker(TMarker item);

    protected abstract void RemoveMarker(TItem item);

    protected virtual void ReloadAll()
    {
        RemoveAll();
        AddAll();
    }

    private void AddAll()
    {
        if (_itemsSource == null)
        {
            return;
        }

        foreach (var item in _itemsSource.Cast<TItem>())
        {
            AddMarker(item);
        }
    }

    private void RemoveAll()
    {
        // RemoveMarker(TMarker) must not change MarkerWrappers, because modifying a List during
        // foreach throws InvalidOperationException.
        foreach (var pin in MarkerWrappers)
        {
            RemoveMarker(pin);
        }

        MarkerWrappers.Clear();
    }

    private void HandleChangedMessage(object sender, NotifyCollectionChangedEventArgs e)
    {
        switch (e.Action)
        {
            case NotifyCollectionChangedAction.Add:
                // Cast throws InvalidCastException when it reaches any item that is not a TItem.
                foreach (var boundData in e.NewItems.Cast<TItem>())
                {
                    AddMarker(boundData);
                }

                break;

            case NotifyCollectionChangedAction.Remove:
                foreach (var boundData in e.OldItems.Cast<TItem>())
                {
                    RemoveMarker(boundData);
                }

                break;

            // Replace and Move raise MvxException, and Reset rebuilds from scratch. Any other
            // action value throws ArgumentOutOfRangeException.
            case NotifyCollectionChangedAction.Replace:
                throw new MvxException("Markers should not be moved");

            case NotifyCollectionChangedAction.Move:
                throw new MvxException("Markers should not be moved");

            case NotifyCollectionChangedAction.Reset:
                ReloadAll();
                break;

            default:
                throw new ArgumentOutOfRangeException();
        }
    }
}
