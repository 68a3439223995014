// Stand-in for AndroidX.Fragment (fragment intents, options menus, activity-created step, replacing and detaching; not served here): written from this app's callers.
using System;
using Android.Content;
using Android.OS;
using Android.Views;

namespace AndroidX.Fragment.App
{
    public partial class Fragment
    {
        /// <summary>Whether this fragment adds items to the host's options menu (OnCreateOptionsMenu).</summary>
        public bool HasOptionsMenu { get; set; }

        public void StartActivity(Intent intent)
        {
            if (Activity == null)
                throw new Java.Lang.Throwable($"Fragment {GetType().Name} not attached to an activity");
            Activity.StartActivity(intent);
        }

        public Context RequireContext() => Context ?? throw new Java.Lang.Throwable($"Fragment {GetType().Name} not attached to a context");

        public virtual void OnActivityCreated(Bundle savedInstanceState)
        {
        }

        public virtual void OnCreateOptionsMenu(IMenu menu, MenuInflater inflater)
        {
        }
    }

    public partial class FragmentTransaction
    {
        /// <summary>Removes the fragments whose views are in the container, then adds the fragment there.</summary>
        public FragmentTransaction Replace(int containerViewId, Fragment fragment)
        {
            _operations.Add(() =>
            {
                var container = _manager.Host?.FindViewById(containerViewId);
                foreach (var added in _manager.Fragments)
                {
                    if (added != fragment && added.View != null && added.View.Parent == container)
                        _manager.Remove(added);
                }
            });
            return Add(containerViewId, fragment, null);
        }

        /// <summary>Fragments are never detached here (see Attach), so detaching one changes nothing.</summary>
        public FragmentTransaction Detach(Fragment fragment)
        {
            return this;
        }
    }
}
