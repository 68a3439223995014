using System.Collections;
using System.Reflection;
using MvvmCross.Presenters;
using MvvmCross.ViewModels;
using Meldabex.Core.ViewModels;

namespace Meldabex.Example
{
    /// <summary>
    /// The host's screen: each view model shown is told it appears, as a view would tell it,
    /// and once it has loaded, its title and the content it holds are printed.
    /// </summary>
    public class PrintingPresenter : IMvxViewPresenter
    {
        public List<IMvxViewModel> Shown { get; } = new List<IMvxViewModel>();

        public async Task<bool> Show(MvxViewModelRequest request)
        {
            var viewModel = ((MvxViewModelInstanceRequest)request).ViewModelInstance;
            Shown.Add(viewModel);
            if (viewModel is BasePageViewModel page)
            {
                page.ViewCreated();
                page.ViewAppearing();
                page.ViewAppeared();
            }
            else
            {
                viewModel.ViewAppearing();
                viewModel.ViewAppeared();
            }
            await Loaded(viewModel);
            Print(viewModel);
            return true;
        }

        public Task<bool> Close(IMvxViewModel viewModel)
        {
            Console.WriteLine($"<< closed {viewModel.GetType().Name}");
            return Task.FromResult(true);
        }

        public Task<bool> ChangePresentation(MvxPresentationHint hint)
        {
            Console.WriteLine($"-- presentation hint {hint.GetType().Name}");
            return Task.FromResult(true);
        }

        /// <summary>
        /// Waits (at most ten seconds) until the view model stops loading.
        /// </summary>
        public static async Task Loaded(IMvxViewModel viewModel)
        {
            var task = viewModel.InitializeTask?.Task;
            if (task != null)
                await Task.WhenAny(task, Task.Delay(10000));
            // Loads that Start or ViewAppeared run on the thread pool get a moment to begin.
            await Task.Delay(200);
            for (var i = 0; i < 100 && viewModel is BasePageViewModel { Loading: true }; i++)
                await Task.Delay(100);
        }

        private static void Print(IMvxViewModel viewModel)
        {
            Console.WriteLine($">> {viewModel.GetType().Name}");
            foreach (var property in viewModel.GetType().GetProperties(BindingFlags.Public | BindingFlags.Instance))
            {
                if (property.GetIndexParameters().Length > 0 || property.DeclaringType.Namespace?.StartsWith("MvvmCross") == true)
                    continue;
                object value;
                try { value = property.GetValue(viewModel); } catch { continue; }
                var text = value switch
                {
                    string s when s.Length > 0 => s,
                    IEnumerable items and not string => Items(items),
                    _ => null
                };
                if (text != null)
                    Console.WriteLine($"   {property.Name}: {text}");
            }
        }

        private static string Items(IEnumerable items)
        {
            var list = items.Cast<object>().ToList();
            if (list.Count == 0)
                return null;
            var first = list.Take(3).Select(Describe);
            return $"{list.Count} item(s): {string.Join(" | ", first)}{(list.Count > 3 ? " | ..." : "")}";
        }

        private static string Describe(object item)
        {
            foreach (var name in new[] { "Title", "Name", "Text", "Tab" })
            {
                if (item.GetType().GetProperty(name)?.GetValue(item) is string s && s.Length > 0)
                    return s;
            }
            return item.GetType().Name;
        }
    }
}
