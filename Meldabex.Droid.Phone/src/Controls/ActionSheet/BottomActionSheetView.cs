using System;
using System.Collections;
using System.Windows.Input;
using Android.Content;
using Android.OS;
using Android.Views;
using Android.Widget;
using MvvmCross.Base;
using MvvmCross.Binding.BindingContext;
using MvvmCross.Commands;
using MvvmCross.DroidX.RecyclerView;
using MvvmCross.DroidX.RecyclerView.ItemTemplates;
using MvvmCross.Platforms.Android.Binding.BindingContext;
using MvvmCross.Platforms.Android.Binding.Views;

namespace Meldabex.Droid.Phone.Controls.ActionSheet
{
    /// <summary>
    /// Sheet of choices shown from the bottom of the screen. Its DataContext is a filter view model
    /// (FilterViewModel): the sheet lists its Items with the Adapter and ItemTemplateSelector, shows
    /// its Title, and a tap on an item runs its SelectionChangedCommand with that item and closes the
    /// sheet.
    /// </summary>
    public class BottomActionSheetView : Android.App.Dialog, IMvxBindingContextOwner, IMvxDataConsumer
    {
        private IMvxRecyclerAdapter _adapter;
        private IMvxTemplateSelector _itemTemplateSelector;
        private TextView _titleTextView;
        private MvxRecyclerView _recyclerView;

        public BottomActionSheetView(Context context) : base(context)
        {
            BindingContext = new MvxAndroidBindingContext(context, new MvxSimpleLayoutInflaterHolder(new LayoutInflater(context)));
        }

        public IMvxBindingContext BindingContext { get; set; }

        /// <summary>
        /// Smallest and largest height of the sheet, as fractions of the screen height.
        /// </summary>
        public float MinHeight { get; private set; }

        public float MaxHeight { get; private set; } = 1f;

        public object DataContext
        {
            get => BindingContext.DataContext;
            set
            {
                BindingContext.DataContext = value;
                UpdateContent();
            }
        }

        /// <summary>
        /// The list's adapter; until one is given, an adapter over the sheet's binding context that
        /// makes each row with the holder its template selector names.
        /// </summary>
        public IMvxRecyclerAdapter Adapter
        {
            get => _adapter ??= CreateDefaultAdapter();
            set
            {
                _adapter = value;
                if (_adapter != null && _itemTemplateSelector != null)
                    _adapter.ItemTemplateSelector = _itemTemplateSelector;
                if (_recyclerView != null)
                    _recyclerView.Adapter = _adapter;
                UpdateContent();
            }
        }

        public IMvxTemplateSelector ItemTemplateSelector
        {
            get => _itemTemplateSelector;
            set
            {
                _itemTemplateSelector = value;
                Adapter.ItemTemplateSelector = value;
            }
        }

        public void SetMinMaxHeight(float minHeight, float maxHeight)
        {
            MinHeight = minHeight;
            MaxHeight = maxHeight;
        }

        protected override void OnCreate(Bundle savedInstanceState)
        {
            base.OnCreate(savedInstanceState);

            var content = new LinearLayout(Context) { Orientation = Orientation.Vertical };
            _titleTextView = new TextView(Context);
            _recyclerView = new MvxRecyclerView(Context);
            _recyclerView.SetLayoutManager(new AndroidX.RecyclerView.Widget.LinearLayoutManager(Context));
            _recyclerView.Adapter = Adapter;
            content.AddView(_titleTextView);
            content.AddView(_recyclerView);
            SetContentView(content);

            UpdateContent();
        }

        private IMvxRecyclerAdapter CreateDefaultAdapter()
        {
            var adapter = new Adapters.RecycleViewBindableAdapter(BindingContext as IMvxAndroidBindingContext);
            if (_itemTemplateSelector != null)
                adapter.ItemTemplateSelector = _itemTemplateSelector;
            return adapter;
        }

        /// <summary>
        /// Shows the data context's items and title, and routes a tap on an item to its selection
        /// command.
        /// </summary>
        private void UpdateContent()
        {
            var dataContext = BindingContext.DataContext;
            var items = ReadProperty(dataContext, "Items") as IEnumerable;
            var selectionChangedCommand = ReadProperty(dataContext, "SelectionChangedCommand") as ICommand;

            Adapter.ItemsSource = items;
            Adapter.ItemClick = new MvxCommand<object>(item =>
            {
                if (selectionChangedCommand?.CanExecute(item) ?? false)
                    selectionChangedCommand.Execute(item);
                Dismiss();
            });

            if (_titleTextView != null)
            {
                var title = ReadProperty(dataContext, "Title") as string;
                _titleTextView.Text = title;
                _titleTextView.Visibility = string.IsNullOrEmpty(title) ? ViewStates.Gone : ViewStates.Visible;
            }
        }

        private static object ReadProperty(object source, string name)
            => source?.GetType().GetProperty(name)?.GetValue(source);
    }
}
