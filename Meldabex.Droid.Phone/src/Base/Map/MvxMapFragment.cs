/*
 * MvvmCross-bindable map fragment. OnCreateView makes the map's drawing surface transparent and
 * routes its touches to the inherited touch handler. OnViewCreated then obtains the GoogleMap
 * asynchronously and, once map tiles have loaded, calls CreateBinding and raises OnMapCreated. Map
 * stays null until GetMap completes, and CreateBinding and OnMapCreated come only after that.
 */
using Android.Gms.Maps;
using Android.OS;
using Android.Runtime;
using Android.Views;
using MvvmCross;
using MvvmCross.Base;
using MvvmCross.Binding.BindingContext;
using MvvmCross.Platforms.Android.Binding.BindingContext;
using MvvmCross.Platforms.Android.Views;
using MvvmCross.Platforms.Android.Views.Fragments;
using MvvmCross.ViewModels;

namespace Meldabex.Droid.Phone.Base.Map;

public class MvxMapFragment : MvxEventSourceMapFragment, IMvxFragmentView
{
    private View _drawingView;

    protected GoogleMap _map;

    public GoogleMap Map => _map;

    public event EventHandler OnMapCreated;

    public IMvxBindingContext BindingContext { get; set; }

    object _dataContext;
    /// <summary>
    /// Setting DataContext forwards it to BindingContext when one exists; otherwise the value is
    /// only stored.
    /// </summary>
    public object DataContext
    {
        get => _dataContext;
        set
        {
            _dataContext = value;
            if (BindingContext != null)
            {
                BindingContext.DataContext = value;
            }
        }
    }

    public virtual IMvxViewModel ViewModel
    {
        get => DataContext as IMvxViewModel;
        set => DataContext = value;
    }

    /// <summary>
    /// Every instance uses the same tag, the string MvxMapFragment.
    /// </summary>
    public string UniqueImmutableCacheTag => nameof(MvxMapFragment);

    protected MvxMapFragment()
    {
        this.AddEventListeners();
    }

    /// <summary>
    /// Depth-first search returning the first SurfaceView found, or null. A child group's
    /// descendants are searched before the child itself is tested.
    /// </summary>
    private View SearchAndFindDrawingView(ViewGroup group)
    {
        var childCount = group.ChildCount;
        for (var i = 0; i < childCount; i++)
        {
            var child = group.GetChildAt(i);
            if (child is ViewGroup viewGroup)
            {
                var drawingView = SearchAndFindDrawingView(viewGroup);
                if (drawingView != null)
                {
                    return drawingView;
                }
            }
            if (child is SurfaceView surfaceView)
            {
                return surfaceView;
            }
        }
        return null;
    }

    public override View OnCreateView(LayoutInflater inflater, ViewGroup container, Bundle savedInstanceState)
    {
        //Устанавливаем прозрачный фон для всех элеементов
        var view = base.OnCreateView(inflater, container, savedInstanceState);
        this.EnsureBindingContextIsSet(inflater);
        view.SetBackgroundColor(Android.Graphics.Color.Transparent);

        // Устанавливаем прозрачный фон для карты. Если этого не сделать, то на время загрузки
        // плиток под картой остается белый фон и действует эффект мигания.
        _drawingView = SearchAndFindDrawingView((ViewGroup)view);
        if (_drawingView == null)
        {
            return view;
        }

        _drawingView.SetBackgroundColor(Android.Graphics.Color.Transparent);

        // The search returns only SurfaceViews, so this cast holds. Touches on the surface go to
        // the inherited OnTouch, which keeps parents from intercepting drags.
        var surfaceView = (SurfaceView)_drawingView;
        surfaceView.Holder.SetFormat(Android.Graphics.Format.Rgb888);
        surfaceView.SetOnTouchListener(this);

        return view;
    }

    public override async void OnViewCreated(View view, Bundle savedInstanceState)
    {
        base.OnViewCreated(view, savedInstanceState);

        // This is awaited inside an async void method, so OnViewCreated returns before the map
        // exists. CreateBinding runs before OnMapCreated is raised, so subscribers find bindings
        // already created.
        _map = await GetMap();
        _map.SetOnMapLoadedCallback(new MapLoadedCallback(() =>
        {
            CreateBinding();
            RaiseOnMapCreated();
        }));

    }

    private void RaiseOnMapCreated()
    {
        OnMapCreated.Raise(this);
    }

    /// <summary>
    /// Wraps the callback-based GetMapAsync in a Task: the ready callback completes tcs with the
    /// map.
    /// </summary>
    public Task<GoogleMap> GetMap()
    {
        var tcs = new TaskCompletionSource<GoogleMap>();
        GetMapAsync(new MapReadyCallback(tcs));
        return tcs.Task;
    }

    protected virtual void CreateBinding() { }

    #region Map Ready Callback

    private class MapLoadedCallback : Java.Lang.Object, GoogleMap.IOnMapLoadedCallback
    {
        private readonly Action _onLoaded;

        public MapLoadedCallback(Action onLoaded)
        {
            _onLoaded = onLoaded;
        }

        public void OnMapLoaded()
        {
            _onLoaded?.Invoke();
        }
    }

    private class MapReadyCallback : Java.Lang.Object, IOnMapReadyCallback
    {
        readonly TaskCompletionSource<GoogleMap> _tcs;

        public MapReadyCallback(TaskCompletionSource<GoogleMap> tcs)
        {
            _tcs = tcs;
        }

        public void OnMapReady(GoogleMap googleMap)
        {
            // TrySetResult tolerates a second callback instead of throwing.
            _tcs.TrySetResult(googleMap);
        }
    }

    #endregion
}
