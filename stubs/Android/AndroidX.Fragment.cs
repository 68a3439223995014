// Stand-in for AndroidX.Fragment (AndroidX.Fragment.App; not served here): written from this app's callers.
using System;
using System.Collections.Generic;
using System.Linq;
using Android.App;
using Android.Content;
using Android.Content.Res;
using Android.OS;
using Android.Views;

namespace AndroidX.Fragment.App
{
    /// <summary>
    /// A part of an activity's screen. Its manager runs its lifecycle: added → OnCreate,
    /// OnCreateView, OnViewCreated, OnResume (when the host is resumed: the activity, or for a
    /// child fragment its parent fragment); removed → OnPause, OnDestroyView, OnDestroy. Its
    /// child fragments resume after it and pause before it.
    /// </summary>
    public partial class Fragment : Java.Lang.Object
    {
        private FragmentManager _childFragmentManager;

        public Fragment()
        {
        }

        public FragmentActivity Activity => FragmentManager?.Host;

        public Context Context => Activity;

        public View View { get; private set; }

        public string Tag { get; internal set; }

        public FragmentManager FragmentManager { get; internal set; }

        public bool IsAdded => FragmentManager != null;

        public bool IsResumed { get; private set; }

        public Resources Resources => Context?.Resources ?? Application.Context?.Resources;

        public LayoutInflater LayoutInflater => new LayoutInflater(Context);

        public FragmentManager ChildFragmentManager => _childFragmentManager ??= new FragmentManager(() => Activity, this);

        public virtual void OnCreate(Bundle savedInstanceState)
        {
        }

        public virtual View OnCreateView(LayoutInflater inflater, ViewGroup container, Bundle savedInstanceState) => null;

        public virtual void OnViewCreated(View view, Bundle savedInstanceState)
        {
        }

        public virtual void OnViewStateRestored(Bundle savedInstanceState)
        {
        }

        public virtual void OnResume()
        {
            // Only this virtual method sets the resumed flag. An override that skips base.OnResume
            // therefore leaves IsResumed false, and PerformPause then does nothing. AndroidX
            // tracks the state itself and throws SuperNotCalledException when the base call is
            // missing.
            IsResumed = true;
        }

        public virtual void OnPause()
        {
            IsResumed = false;
        }

        public virtual void OnSaveInstanceState(Bundle outState)
        {
        }

        public virtual void OnDestroyView()
        {
        }

        public virtual void OnDestroy()
        {
        }

        /// <summary>
        /// Only OnCreate, OnCreateView, OnViewCreated, OnViewStateRestored and OnResume run here.
        /// AndroidX also calls OnAttach and OnStart, which have no hook in this stub.
        /// </summary>
        internal void PerformAdd(ViewGroup container)
        {
            OnCreate(null);
            View = OnCreateView(LayoutInflater, container, null);
            if (View != null)
            {
                container?.AddView(View);
                OnViewCreated(View, null);
                FragmentManager?.Dispatch(c => c.OnFragmentViewCreated(FragmentManager, this, View, null));
                OnViewStateRestored(null);
            }
            if (FragmentManager?.HostResumed == true)
                PerformResume();
        }

        internal void PerformResume()
        {
            if (IsResumed)
                return;
            OnResume();
            FragmentManager?.Dispatch(c => c.OnFragmentResumed(FragmentManager, this));
            _childFragmentManager?.DispatchResume();
        }

        internal void PerformPause()
        {
            if (!IsResumed)
                return;
            _childFragmentManager?.DispatchPause();
            OnPause();
            FragmentManager?.Dispatch(c => c.OnFragmentPaused(FragmentManager, this));
        }

        internal void PerformRemove()
        {
            var manager = FragmentManager;
            PerformPause();
            if (View != null)
            {
                View.Parent?.RemoveView(View);
                OnDestroyView();
                View = null;
            }
            foreach (var child in _childFragmentManager?.Fragments ?? new List<Fragment>())
                _childFragmentManager.Remove(child);
            OnDestroy();
            manager?.Dispatch(c => c.OnFragmentDestroyed(manager, this));
        }
    }

    public partial class DialogFragment : Fragment
    {
    }

    /// <summary>An activity that hosts fragments.</summary>
    public partial class FragmentActivity : Android.App.Activity
    {
        private FragmentManager _supportFragmentManager;

        public FragmentActivity()
        {
        }

        public FragmentManager SupportFragmentManager => _supportFragmentManager ??= new FragmentManager(() => this, null);

        internal override void DispatchResume() => _supportFragmentManager?.DispatchResume();

        internal override void DispatchPause() => _supportFragmentManager?.DispatchPause();
    }

    /// <summary>
    /// The fragments of one host (an activity, or a parent fragment for its children), in the
    /// order they were added; changed through transactions. Lifecycle callbacks registered on it
    /// hear of its fragments, and when recursive of their children's too.
    /// </summary>
    public partial class FragmentManager : Java.Lang.Object
    {
        private readonly Func<FragmentActivity> _host;
        private readonly Fragment _parent;
        private readonly List<Fragment> _fragments = new List<Fragment>();
        private readonly List<(FragmentLifecycleCallbacks Callbacks, bool Recursive)> _callbacks = new List<(FragmentLifecycleCallbacks, bool)>();

        internal FragmentManager(Func<FragmentActivity> host, Fragment parent)
        {
            _host = host;
            _parent = parent;
        }

        internal FragmentActivity Host => _host();

        /// <summary>Whether the fragments here may be resumed: the activity is, or the parent fragment is.</summary>
        internal bool HostResumed => _parent != null ? _parent.IsResumed : Host?.Resumed == true;

        public IList<Fragment> Fragments
        {
            get
            {
                lock (_fragments)
                    return _fragments.ToList();
            }
        }

        public Fragment FindFragmentByTag(string tag) => tag == null ? null : Fragments.LastOrDefault(f => f.Tag == tag);

        public void RegisterFragmentLifecycleCallbacks(FragmentLifecycleCallbacks callbacks, bool recursive)
        {
            lock (_callbacks)
                _callbacks.Add((callbacks, recursive));
        }

        public void UnregisterFragmentLifecycleCallbacks(FragmentLifecycleCallbacks callbacks)
        {
            lock (_callbacks)
                _callbacks.RemoveAll(c => c.Callbacks == callbacks);
        }

        /// <summary>Tells this manager's callbacks, and the recursive ones of the managers above it.</summary>
        internal void Dispatch(Action<FragmentLifecycleCallbacks> call, bool onlyRecursive = false)
        {
            (FragmentLifecycleCallbacks Callbacks, bool Recursive)[] callbacks;
            lock (_callbacks)
                callbacks = _callbacks.ToArray();
            foreach (var (registered, recursive) in callbacks)
            {
                if (recursive || !onlyRecursive)
                    call(registered);
            }
            _parent?.FragmentManager?.Dispatch(call, true);
        }

        internal void DispatchResume()
        {
            foreach (var fragment in Fragments)
                fragment.PerformResume();
        }

        internal void DispatchPause()
        {
            foreach (var fragment in Fragments)
                fragment.PerformPause();
        }

        /// <summary>Hears of the lifecycle of a manager's fragments.</summary>
        public abstract partial class FragmentLifecycleCallbacks : Java.Lang.Object
        {
            public virtual void OnFragmentViewCreated(FragmentManager fm, Fragment f, View v, Bundle savedInstanceState)
            {
            }

            public virtual void OnFragmentResumed(FragmentManager fm, Fragment f)
            {
            }

            public virtual void OnFragmentPaused(FragmentManager fm, Fragment f)
            {
            }

            public virtual void OnFragmentDestroyed(FragmentManager fm, Fragment f)
            {
            }
        }

        public FragmentTransaction BeginTransaction() => new FragmentTransaction(this);

        /// <summary>Transactions run when committed, so nothing is ever pending.</summary>
        public bool ExecutePendingTransactions() => false;

        internal void Add(int containerViewId, Fragment fragment, string tag)
        {
            if (fragment.FragmentManager != null)
                throw new Java.Lang.Throwable($"Fragment already added: {fragment.GetType().Name}");
            fragment.Tag = tag;
            fragment.FragmentManager = this;
            lock (_fragments)
                _fragments.Add(fragment);
            // A container id that matches no view gives null here, and the fragment's view is
            // created but never attached. AndroidX throws IllegalArgumentException for such an id.
            fragment.PerformAdd(Host?.FindViewById(containerViewId) as ViewGroup);
        }

        internal void Remove(Fragment fragment)
        {
            lock (_fragments)
            {
                if (!_fragments.Remove(fragment))
                    return;
            }
            fragment.PerformRemove();
            fragment.FragmentManager = null;
        }
    }

    /// <summary>
    /// A batch of fragment operations, applied in order when committed. Animations and
    /// transitions are kept (CustomAnimations, Transition) and not played.
    /// </summary>
    public partial class FragmentTransaction : Java.Lang.Object
    {
        public const int TransitFragmentOpen = 4097;
        public const int TransitFragmentClose = 8194;

        private readonly FragmentManager _manager;
        private readonly List<Action> _operations = new List<Action>();
        private bool _committed;

        internal FragmentTransaction(FragmentManager manager)
        {
            _manager = manager;
        }

        public int Transition { get; private set; }

        /// <summary>True while no operation is queued.</summary>
        public bool IsEmpty => _operations.Count == 0;

        public (int Enter, int Exit) CustomAnimations { get; private set; }

        public FragmentTransaction Add(int containerViewId, Fragment fragment, string tag)
        {
            _operations.Add(() => _manager.Add(containerViewId, fragment, tag));
            return this;
        }

        public FragmentTransaction Remove(Fragment fragment)
        {
            _operations.Add(() => _manager.Remove(fragment));
            return this;
        }

        /// <summary>Fragments are never detached here, so attaching one that is added changes nothing.</summary>
        public FragmentTransaction Attach(Fragment fragment)
        {
            return this;
        }

        public FragmentTransaction SetCustomAnimations(int enter, int exit)
        {
            CustomAnimations = (enter, exit);
            return this;
        }

        public FragmentTransaction SetTransition(int transit)
        {
            Transition = transit;
            return this;
        }

        /// <summary>
        /// The operations run at once, on the caller's thread, and 0 is returned. AndroidX
        /// schedules the commit on the main thread and returns a negative number when the
        /// transaction is not added to the back stack.
        /// </summary>
        public int Commit()
        {
            Run();
            return 0;
        }

        public int CommitAllowingStateLoss() => Commit();

        public void CommitNow() => Run();

        private void Run()
        {
            // This is a plain Throwable here, whereas AndroidX throws IllegalStateException for a
            // second commit.
            if (_committed)
                throw new Java.Lang.Throwable("commit already called");
            _committed = true;
            foreach (var operation in _operations)
                operation();
        }
    }
}
