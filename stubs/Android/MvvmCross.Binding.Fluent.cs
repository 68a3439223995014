// Stand-in for MvvmCross's fluent bindings on Android (MvvmCross.Binding.BindingContext, MvvmCross.Platforms.Android.Binding; not served here): written from this app's callers.
using System;
using System.Collections;
using System.Collections.Generic;
using System.ComponentModel;
using System.Globalization;
using System.Linq;
using System.Linq.Expressions;
using System.Reflection;
using System.Runtime.CompilerServices;
using System.Windows.Input;
using Android.Views;
using Android.Widget;
using MvvmCross.Converters;

namespace MvvmCross.Binding.BindingContext
{
    public partial interface IMvxBindingContext
    {
        /// <summary>Raised after DataContext is given a new value; the bindings of the context follow it.</summary>
        event EventHandler DataContextChanged;
    }

    public partial class MvxBindingContext
    {
        public event EventHandler DataContextChanged;

        /// <summary>Tells the context's bindings and listeners that DataContext has a new value (view holders call it when they are given an item).</summary>
        internal void RaiseDataContextChanged() => DataContextChanged?.Invoke(this, EventArgs.Empty);
    }

    /// <summary>A binding description that Apply turns into a live binding.</summary>
    public partial interface IMvxApplicableBinding
    {
        void Apply();
    }

    /// <summary>
    /// The bindings of one owner (a view) to its view model. Apply (or Dispose, as in a using
    /// block) makes each described binding live: the target takes the source's value at once and
    /// again on each PropertyChanged along the source path.
    /// </summary>
    public partial class MvxFluentBindingDescriptionSet<TOwner, TSource> : IDisposable
    {
        private readonly List<IMvxApplicableBinding> _descriptions = new List<IMvxApplicableBinding>();

        /// <summary>Binds a property of the owner itself (set.Bind().For(nameof(X)).To(...)).</summary>
        public MvxFluentBindingDescription<TOwner, TSource> Bind() => Bind(BindingOwner);

        public MvxFluentBindingDescription<TTarget, TSource> Bind<TTarget>(TTarget target) where TTarget : class
        {
            var description = new MvxFluentBindingDescription<TTarget, TSource>(BindingOwner, target);
            _descriptions.Add(description);
            return description;
        }

        /// <summary>Makes live every description not applied yet.</summary>
        public void Apply()
        {
            foreach (var description in _descriptions.ToList())
                description.Apply();
        }

        public void Dispose() => Apply();
    }

    /// <summary>
    /// One binding: a target property (For; by default the view's main property) bound to a source
    /// path of the owner's data context (To), through an optional converter, one way or two ways
    /// (by default two ways where the target has a "{Name}Changed" event, as in MvvmCross).
    /// </summary>
    public partial class MvxFluentBindingDescription<TTarget, TSource> : IMvxApplicableBinding where TTarget : class
    {
        private readonly IMvxBindingContextOwner _owner;
        private string _targetName;
        private string[] _sourcePath = Array.Empty<string>();
        private IMvxValueConverter _converter;
        private object _converterParameter;
        private bool? _twoWay;
        private bool _applied;

        public MvxFluentBindingDescription(IMvxBindingContextOwner owner, TTarget target)
        {
            _owner = owner;
            Target = target;
        }

        public TTarget Target { get; }

        public MvxFluentBindingDescription<TTarget, TSource> For(string targetPropertyName)
        {
            _targetName = targetPropertyName;
            return this;
        }

        /// <summary>A property of the target (v => v.Text) or a name given by an extension (v => v.BindClick()).</summary>
        public MvxFluentBindingDescription<TTarget, TSource> For<TTargetProperty>(Expression<Func<TTarget, TTargetProperty>> targetPropertyPath)
        {
            var body = MvxBindingExpressions.Unwrap(targetPropertyPath.Body);
            if (body is MemberExpression member)
                _targetName = member.Member.Name;
            else if (body is MethodCallExpression)
                _targetName = targetPropertyPath.Compile().Invoke(Target)?.ToString();
            else
                throw new ArgumentException($"Cannot bind to {targetPropertyPath}", nameof(targetPropertyPath));
            return this;
        }

        public MvxFluentBindingDescription<TTarget, TSource> To<TSourceProperty>(Expression<Func<TSource, TSourceProperty>> sourcePropertyPath)
        {
            _sourcePath = MvxBindingExpressions.PathOf(sourcePropertyPath.Body);
            return this;
        }

        public MvxFluentBindingDescription<TTarget, TSource> To(string sourcePropertyPath)
        {
            _sourcePath = string.IsNullOrEmpty(sourcePropertyPath) || sourcePropertyPath == "."
                ? Array.Empty<string>()
                : sourcePropertyPath.Split('.');
            return this;
        }

        public MvxFluentBindingDescription<TTarget, TSource> WithConversion(IMvxValueConverter converter, object converterParameter = null)
        {
            _converter = converter;
            _converterParameter = converterParameter;
            return this;
        }

        public MvxFluentBindingDescription<TTarget, TSource> WithConversion<TValueConverter>(object converterParameter = null) where TValueConverter : IMvxValueConverter, new()
            => WithConversion(new TValueConverter(), converterParameter);

        public MvxFluentBindingDescription<TTarget, TSource> TwoWay()
        {
            _twoWay = true;
            return this;
        }

        public MvxFluentBindingDescription<TTarget, TSource> OneWay()
        {
            _twoWay = false;
            return this;
        }

        public void Apply()
        {
            if (_applied)
                return;
            _applied = true;
            if (Target == null)
                return;
            var targetName = _targetName ?? MvxTargetBindings.DefaultTargetName(Target);
            new MvxLiveBinding(_owner, Target, targetName, _sourcePath, _converter, _converterParameter, _twoWay ?? MvxTargetBindings.IsTwoWayByDefault(Target, targetName)).Start();
        }
    }

    internal static partial class MvxBindingExpressions
    {
        public static Expression Unwrap(Expression expression)
        {
            while (expression is UnaryExpression unary && (unary.NodeType == ExpressionType.Convert || unary.NodeType == ExpressionType.ConvertChecked))
                expression = unary.Operand;
            return expression;
        }

        /// <summary>vm => vm.A.B gives [A, B]; vm => vm gives an empty path (the source itself).</summary>
        public static string[] PathOf(Expression body)
        {
            var names = new List<string>();
            var node = Unwrap(body);
            while (node is MemberExpression member)
            {
                names.Insert(0, member.Member.Name);
                node = Unwrap(member.Expression);
            }
            if (node is not ParameterExpression)
                throw new ArgumentException($"Cannot bind to {body}: only property paths of the source are bound");
            return names.ToArray();
        }
    }

    /// <summary>
    /// A live binding. It watches the path from the owner's data context (following
    /// DataContextChanged and PropertyChanged along the path) and writes the converted value to
    /// the target; two-way, a "{Name}Changed" event of the target writes the target's value back.
    /// </summary>
    internal sealed partial class MvxLiveBinding
    {
        private readonly IMvxBindingContextOwner _owner;
        private readonly object _target;
        private readonly string _targetName;
        private readonly string[] _path;
        private readonly IMvxValueConverter _converter;
        private readonly object _converterParameter;
        private readonly bool _twoWay;
        private readonly List<(INotifyPropertyChanged Node, PropertyChangedEventHandler Handler)> _subscriptions = new List<(INotifyPropertyChanged, PropertyChangedEventHandler)>();
        private object _root;
        private bool _updatingTarget;

        public MvxLiveBinding(IMvxBindingContextOwner owner, object target, string targetName, string[] path, IMvxValueConverter converter, object converterParameter, bool twoWay)
        {
            _owner = owner;
            _target = target;
            _targetName = targetName;
            _path = path;
            _converter = converter;
            _converterParameter = converterParameter;
            _twoWay = twoWay;
        }

        public void Start()
        {
            var context = _owner?.BindingContext;
            if (context != null)
                context.DataContextChanged += (sender, e) => SetRoot(_owner.BindingContext?.DataContext);
            if (_twoWay)
                MvxTargetBindings.SubscribeTargetChanged(_target, _targetName, UpdateSource);
            SetRoot(context?.DataContext);
        }

        private void SetRoot(object root)
        {
            _root = root;
            Resubscribe();
            UpdateTarget();
        }

        private void Resubscribe()
        {
            foreach (var (node, handler) in _subscriptions)
                node.PropertyChanged -= handler;
            _subscriptions.Clear();

            Subscribe(_path);
            if (_converterParameter is MvxSourceParameter parameter)
                Subscribe(parameter.Path);
        }

        private void Subscribe(string[] path)
        {
            var current = _root;
            for (var i = 0; i < path.Length && current != null; i++)
            {
                var name = path[i];
                if (current is INotifyPropertyChanged notifying)
                {
                    PropertyChangedEventHandler handler = (sender, e) =>
                    {
                        if (string.IsNullOrEmpty(e.PropertyName) || e.PropertyName == name)
                        {
                            Resubscribe();
                            UpdateTarget();
                        }
                    };
                    notifying.PropertyChanged += handler;
                    _subscriptions.Add((notifying, handler));
                }
                current = MvxBindingReflection.GetValue(current, name);
            }
        }

        private object ReadSource() => Read(_path);

        private object Read(string[] path)
        {
            var current = _root;
            for (var i = 0; i < path.Length && current != null; i++)
                current = MvxBindingReflection.GetValue(current, path[i]);
            return current;
        }

        /// <summary>The converter's parameter: a source path's value, read at each update, or the fixed value given.</summary>
        private object Parameter() => _converterParameter is MvxSourceParameter parameter ? Read(parameter.Path) : _converterParameter;

        /// <summary>What the converter or the target throws is logged and the binding goes on, as in MvvmCross.</summary>
        private void UpdateTarget()
        {
            _updatingTarget = true;
            try
            {
                var value = ReadSource();
                if (_converter != null)
                    value = _converter.Convert(value, MvxTargetBindings.TargetType(_target, _targetName), Parameter(), CultureInfo.CurrentUICulture);
                MvxTargetBindings.SetValue(_target, _targetName, value);
            }
            catch (Exception e)
            {
                MvvmCross.Base.MvxErrors.Record($"Binding {_target.GetType().Name}.{_targetName} to {string.Join(".", _path)} failed", e is TargetInvocationException { InnerException: not null } ? e.InnerException : e);
            }
            finally
            {
                _updatingTarget = false;
            }
        }

        private void UpdateSource(object targetValue)
        {
            if (_updatingTarget || _path.Length == 0)
                return;
            var parent = _root;
            for (var i = 0; i < _path.Length - 1 && parent != null; i++)
                parent = MvxBindingReflection.GetValue(parent, _path[i]);
            if (parent == null)
                return;
            var property = MvxBindingReflection.FindProperty(parent.GetType(), _path[_path.Length - 1]);
            if (property == null || !property.CanWrite)
                return;
            try
            {
                var value = _converter != null
                    ? _converter.ConvertBack(targetValue, property.PropertyType, Parameter(), CultureInfo.CurrentUICulture)
                    : targetValue;
                property.SetValue(parent, MvxBindingReflection.Coerce(value, property.PropertyType));
            }
            catch (Exception e)
            {
                MvvmCross.Base.MvxErrors.Record($"Binding {string.Join(".", _path)} back from {_target.GetType().Name}.{_targetName} failed", e is TargetInvocationException { InnerException: not null } ? e.InnerException : e);
            }
        }
    }

    internal static partial class MvxBindingReflection
    {
        /// <summary>The public instance property of the most derived type that declares it (so a "new" property wins).</summary>
        public static PropertyInfo FindProperty(Type type, string name)
        {
            for (var current = type; current != null; current = current.BaseType)
            {
                var property = current.GetProperty(name, BindingFlags.Public | BindingFlags.Instance | BindingFlags.DeclaredOnly);
                if (property != null && property.GetIndexParameters().Length == 0)
                    return property;
            }
            return null;
        }

        public static object GetValue(object source, string name)
        {
            var property = FindProperty(source.GetType(), name);
            return property != null && property.CanRead ? property.GetValue(source) : null;
        }

        /// <summary>The value as the type a property takes: text, numbers, view states and enums are converted; null gives the default.</summary>
        public static object Coerce(object value, Type type)
        {
            var underlying = Nullable.GetUnderlyingType(type);
            if (value == null)
                return type.IsValueType && underlying == null ? Activator.CreateInstance(type) : null;
            if (type.IsInstanceOfType(value))
                return value;
            if (type == typeof(string))
                return System.Convert.ToString(value, CultureInfo.CurrentCulture);
            if (type == typeof(ViewStates))
                return IsTrue(value) ? ViewStates.Visible : ViewStates.Gone;
            var effective = underlying ?? type;
            if (effective.IsEnum)
                return value is string text ? Enum.Parse(effective, text) : Enum.ToObject(effective, value);
            if (value is IConvertible && typeof(IConvertible).IsAssignableFrom(effective))
                return System.Convert.ChangeType(value, effective, CultureInfo.CurrentCulture);
            throw new InvalidCastException($"Cannot bind a {value.GetType().Name} to a {type.Name}");
        }

        /// <summary>Visible/true: true, visible, a non-empty text, a non-zero number, any other object; false for null.</summary>
        public static bool IsTrue(object value)
        {
            switch (value)
            {
                case null:
                    return false;
                case bool flag:
                    return flag;
                case MvvmCross.UI.MvxVisibility visibility:
                    return visibility == MvvmCross.UI.MvxVisibility.Visible;
                case ViewStates state:
                    return state == ViewStates.Visible;
                case string text:
                    return text.Length > 0;
                case IConvertible number when number is int || number is long || number is double || number is float || number is decimal || number is short || number is byte:
                    return System.Convert.ToDouble(number, CultureInfo.InvariantCulture) != 0;
                default:
                    return true;
            }
        }
    }

    /// <summary>
    /// How a named target takes a value: a custom target the setup registered for the view's type,
    /// else the names the Android platform knows (Visible, Click, Text, TextColor, DrawableId),
    /// else the target's public property of that name, else its "Set{Name}" method.
    /// </summary>
    public static partial class MvxTargetBindings
    {
        private static readonly ConditionalWeakTable<View, ClickCommand> _clickCommands = new ConditionalWeakTable<View, ClickCommand>();

        private sealed class ClickCommand
        {
            public ICommand Command;
        }

        /// <summary>The property bound when a binding names none: a text view's text, a list's items.</summary>
        public static string DefaultTargetName(object target)
        {
            if (target is TextView)
                return "Text";
            if (MvxBindingReflection.FindProperty(target.GetType(), "ItemsSource") != null)
                return "ItemsSource";
            throw new InvalidOperationException($"{target.GetType().Name} has no default binding target: name it with For");
        }

        /// <summary>MvvmCross's default mode: two-way where the target reports changes of the property ("{Name}Changed", a compound button's CheckedChange), else one-way; a text view's Text is two-way only in a field the user types into (EditText).</summary>
        public static bool IsTwoWayByDefault(object target, string name)
        {
            if (target is CompoundButton && name == "Checked")
                return true;
            if (target is TextView && !(target is EditText) && name == "Text")
                return false;
            var property = MvxBindingReflection.FindProperty(target.GetType(), name);
            return property != null && property.CanRead && property.CanWrite
                && MvvmCross.Binding.Bindings.Target.Construction.MvxTargetBindingFactoryRegistry.Current.Create(target, name) == null
                && target.GetType().GetEvent(name + "Changed", BindingFlags.Public | BindingFlags.Instance) != null;
        }

        public static Type TargetType(object target, string name)
        {
            var custom = MvvmCross.Binding.Bindings.Target.Construction.MvxTargetBindingFactoryRegistry.Current.Create(target, name);
            if (custom != null)
                return custom.TargetType;
            switch (name)
            {
                case "Visible":
                    return typeof(bool);
                case "Click":
                    return typeof(ICommand);
                case "DrawableId":
                    return typeof(int);
            }
            return MvxBindingReflection.FindProperty(target.GetType(), name)?.PropertyType ?? typeof(object);
        }

        public static void SetValue(object target, string name, object value)
        {
            var custom = MvvmCross.Binding.Bindings.Target.Construction.MvxTargetBindingFactoryRegistry.Current.Create(target, name);
            if (custom != null)
            {
                custom.SetValue(value);
                return;
            }
            if (target is View view)
            {
                switch (name)
                {
                    case "Visible":
                        view.Visibility = MvxBindingReflection.IsTrue(value) ? ViewStates.Visible : ViewStates.Gone;
                        return;
                    case "Click":
                        SetClickCommand(view, value as ICommand);
                        return;
                }
            }
            if (target is TextView textView && name == "TextColor")
            {
                textView.SetTextColor(value is int argb ? new Android.Graphics.Color(argb) : (Android.Graphics.Color)value);
                return;
            }
            if (target is ImageView imageView && name == "DrawableId")
            {
                imageView.SetImageResource(value == null ? 0 : System.Convert.ToInt32(value, CultureInfo.InvariantCulture));
                return;
            }

            var property = MvxBindingReflection.FindProperty(target.GetType(), name);
            if (property != null && property.CanWrite)
            {
                property.SetValue(target, MvxBindingReflection.Coerce(value, property.PropertyType));
                return;
            }
            var setter = target.GetType().GetMethods(BindingFlags.Public | BindingFlags.Instance)
                .FirstOrDefault(m => m.Name == "Set" + name && m.GetParameters().Length == 1);
            if (setter != null)
            {
                setter.Invoke(target, new[] { MvxBindingReflection.Coerce(value, setter.GetParameters()[0].ParameterType) });
                return;
            }
            // MvvmCross logs a binding it cannot make and goes on.
            Console.WriteLine($"[binding] {target.GetType().Name} has no target {name}");
        }

        /// <summary>A click on the view runs the bound command when it can execute.</summary>
        private static void SetClickCommand(View view, ICommand command)
        {
            if (!_clickCommands.TryGetValue(view, out var holder))
            {
                holder = new ClickCommand();
                _clickCommands.Add(view, holder);
                view.Click += (sender, e) =>
                {
                    if (holder.Command?.CanExecute(null) == true)
                        holder.Command.Execute(null);
                };
            }
            holder.Command = command;
        }

        /// <summary>Two-way: the target's "{name}Changed" event (or its PropertyChanged) reports the property's new value.</summary>
        internal static void SubscribeTargetChanged(object target, string name, Action<object> changed)
        {
            if (target is CompoundButton button && name == "Checked")
            {
                button.CheckedChange += (sender, e) => changed(e.IsChecked);
                return;
            }
            var property = MvxBindingReflection.FindProperty(target.GetType(), name);
            if (property == null || !property.CanRead)
                return;
            var changedEvent = target.GetType().GetEvent(name + "Changed", BindingFlags.Public | BindingFlags.Instance);
            var invoke = changedEvent?.EventHandlerType.GetMethod("Invoke");
            if (invoke != null && invoke.GetParameters().Length == 2 && typeof(EventArgs).IsAssignableFrom(invoke.GetParameters()[1].ParameterType))
            {
                var relay = new ChangedRelay(() => changed(property.GetValue(target)));
                var handler = Delegate.CreateDelegate(changedEvent.EventHandlerType, relay, typeof(ChangedRelay).GetMethod(nameof(ChangedRelay.OnChanged)));
                changedEvent.AddEventHandler(target, handler);
                return;
            }
            if (target is INotifyPropertyChanged notifying)
            {
                notifying.PropertyChanged += (sender, e) =>
                {
                    if (e.PropertyName == name)
                        changed(property.GetValue(target));
                };
            }
        }

        private sealed class ChangedRelay
        {
            private readonly Action _changed;

            public ChangedRelay(Action changed)
            {
                _changed = changed;
            }

            public void OnChanged(object sender, EventArgs e) => _changed();
        }
    }
}

namespace MvvmCross.Platforms.Android.Binding
{
    /// <summary>The names of the Android platform's own binding targets.</summary>
    public static partial class MvxAndroidPropertyBindingExtensions
    {
        public static string BindText(this TextView view) => "Text";

        public static string BindVisible(this View view) => "Visible";

        public static string BindClick(this View view) => "Click";

        public static string BindDrawableId(this View view) => "DrawableId";
    }
}
