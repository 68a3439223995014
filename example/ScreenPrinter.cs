/*
 * Prints what MainActivity's fragment manager reports: a line for each fragment resumed or
 * destroyed, then, on a pool thread, a listing of the view model's own public properties once its
 * loading settles. Each resumed fragment with a view model adds one task to a list shared under a
 * lock. Program awaits Printed after each step it wants fully printed. Loaded bounds the wait, and
 * Print, Items and Describe turn property values into short text.
 */
using System.Collections;
using System.Reflection;
using AndroidX.Fragment.App;
using Meldabex.Core.ViewModels;
using MvvmCross.Platforms.Android.Views;
using MvvmCross.ViewModels;

namespace Meldabex.Example
{
    /// <summary>
    /// Reads the screen: each time a fragment is shown in MainActivity or removed from it, it
    /// prints the fragment and, once its view model has loaded, the content the view model holds.
    /// </summary>
    public class ScreenPrinter : FragmentManager.FragmentLifecycleCallbacks
    {
        /// <summary>
        /// Tasks are never removed, so Printed also covers prints that finished earlier.
        /// </summary>
        private readonly List<Task> _prints = new List<Task>();

        /// <summary>Completes when everything shown so far is printed.</summary>
        public Task Printed
        {
            get
            {
                // The copy is taken under the lock so OnFragmentResumed can keep adding; a task
                // added after this snapshot is not part of the returned task.
                lock (_prints)
                    return Task.WhenAll(_prints.ToArray());
            }
        }

        public override void OnFragmentResumed(FragmentManager fm, Fragment f)
        {
            var viewModel = (f as IMvxFragmentView)?.ViewModel;
            Console.WriteLine($">> {f.GetType().Name} shown ({viewModel?.GetType().Name})");
            if (viewModel == null)
                return;
            // The wait and print run off the lifecycle callback, so the callback returns at once.
            lock (_prints)
                _prints.Add(Task.Run(async () =>
                {
                    await Loaded(viewModel);
                    Print(f, viewModel);
                }));
        }

        public override void OnFragmentDestroyed(FragmentManager fm, Fragment f)
            => Console.WriteLine($"<< {f.GetType().Name} removed");

        /// <summary>Waits (at most ten seconds) until the view model stops loading.</summary>
        public static async Task Loaded(IMvxViewModel viewModel)
        {
            var task = viewModel.InitializeTask?.Task;
            if (task != null)
                await Task.WhenAny(task, Task.Delay(10000));
            // Loads that Start or ViewAppeared run on the thread pool get a moment to begin.
            await Task.Delay(200);
            // This poll can add up to 100 × 100 ms on top of the initialization wait and the 200
            // ms pause.
            for (var i = 0; i < 100 && viewModel is BasePageViewModel { Loading: true }; i++)
                await Task.Delay(100);
        }

        private static void Print(Fragment fragment, IMvxViewModel viewModel)
        {
            var lines = new List<string> { $">> {fragment.GetType().Name}: {viewModel.GetType().Name}" };
            foreach (var property in viewModel.GetType().GetProperties(BindingFlags.Public | BindingFlags.Instance))
            {
                // Indexers and members declared in MvvmCross base types are skipped, leaving the
                // app's own properties.
                if (property.GetIndexParameters().Length > 0 || property.DeclaringType.Namespace?.StartsWith("MvvmCross") == true)
                    continue;
                object value;
                // A getter that throws only drops that property from the listing.
                try { value = property.GetValue(viewModel); } catch { continue; }
                // Strings are matched first because a string is also IEnumerable; empty strings,
                // empty collections and all other values give null and are left out.
                var text = value switch
                {
                    string s when s.Length > 0 => s,
                    IEnumerable items and not string => Items(items),
                    _ => null
                };
                if (text != null)
                    lines.Add($"   {property.Name}: {text}");
            }
            Console.WriteLine(string.Join(Environment.NewLine, lines));
        }

        private static string Items(IEnumerable items)
        {
            var list = items.Cast<object>().ToList();
            if (list.Count == 0)
                return null;
            var first = list.Take(3).Select(Describe);
            // For example, five items titled A to E give "5 item(s): A | B | C | ...".
            return $"{list.Count} item(s): {string.Join(" | ", first)}{(list.Count > 3 ? " | ..." : "")}";
        }

        private static string Describe(object item)
        {
            // The first non-empty string among these properties, in this order, labels the item;
            // otherwise its type name does.
            foreach (var name in new[] { "Title", "Name", "Text", "Tab" })
            {
                if (item.GetType().GetProperty(name)?.GetValue(item) is string s && s.Length > 0)
                    return s;
            }
            return item.GetType().Name;
        }
    }
}
