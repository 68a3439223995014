// Stand-in for MvvmCross's value combiners, source steps, wrapping command and ByCombining bindings (MvvmCross.Binding.*; not served here): written from this app's callers (Adapters, Converters, Combiner).
using System;
using System.Collections.Concurrent;
using System.Collections.Generic;
using System.ComponentModel;
using System.Globalization;
using System.Linq;
using System.Linq.Expressions;
using System.Windows.Input;
using MvvmCross.Binding.Bindings.SourceSteps;
using MvvmCross.Binding.Combiners;
using MvvmCross.Converters;

namespace MvvmCross.Binding.Bindings.SourceSteps
{
    /// <summary>One source of a combined binding: its current value.</summary>
    public partial interface IMvxSourceStep
    {
        object GetValue();
    }
}

namespace MvvmCross.Binding.Combiners
{
    /// <summary>Makes one value of the values of several sources.</summary>
    public partial interface IMvxValueCombiner
    {
        Type SourceType(IEnumerable<IMvxSourceStep> steps);

        bool TryGetValue(IEnumerable<IMvxSourceStep> steps, out object value);
    }

    /// <summary>A combiner that gives no value unless a subclass says how.</summary>
    public abstract partial class MvxValueCombiner : IMvxValueCombiner
    {
        public virtual Type SourceType(IEnumerable<IMvxSourceStep> steps) => typeof(object);

        public virtual bool TryGetValue(IEnumerable<IMvxSourceStep> steps, out object value)
        {
            value = null;
            return false;
        }
    }

    /// <summary>"And": true when every source is true (a non-empty, non-zero, non-null value).</summary>
    public partial class MvxAndValueCombiner : MvxValueCombiner
    {
        public override Type SourceType(IEnumerable<IMvxSourceStep> steps) => typeof(bool);

        public override bool TryGetValue(IEnumerable<IMvxSourceStep> steps, out object value)
        {
            value = steps.All(step => MvvmCross.Binding.BindingContext.MvxBindingReflection.IsTrue(step.GetValue()));
            return true;
        }
    }
}

namespace MvvmCross.Binding.ValueConverters
{
    /// <summary>Runs the wrapped command with a fixed parameter instead of the one it is given.</summary>
    public partial class MvxWrappingCommand : ICommand
    {
        private readonly ICommand _wrapped;
        private readonly object _commandParameterOverride;

        public MvxWrappingCommand(ICommand wrapped, object commandParameterOverride)
        {
            _wrapped = wrapped;
            _commandParameterOverride = commandParameterOverride;
        }

        public event EventHandler CanExecuteChanged
        {
            add
            {
                if (_wrapped != null)
                    _wrapped.CanExecuteChanged += value;
            }
            remove
            {
                if (_wrapped != null)
                    _wrapped.CanExecuteChanged -= value;
            }
        }

        public bool CanExecute(object parameter) => _wrapped != null && _wrapped.CanExecute(_commandParameterOverride);

        public void Execute(object parameter) => _wrapped?.Execute(_commandParameterOverride);
    }
}

namespace MvvmCross.Binding.BindingContext
{
    public partial class MvxFluentBindingDescription<TTarget, TSource>
    {
        /// <summary>
        /// The target takes what the named combiner makes of the source properties ("And", or an
        /// app combiner: "Name" for a NameValueCombiner class); it follows each of them.
        /// </summary>
        public MvxFluentBindingDescription<TTarget, TSource> ByCombining(string combinerName, params Expression<Func<TSource, object>>[] properties)
            => Combine(combinerName, properties.Select(p => MvxCombinedStep.OfPath(MvxBindingExpressions.PathOf(p.Body))).ToArray());

        /// <summary>
        /// As above, with each source written as text: a property path ("A.B"), or a converter
        /// applied to one ("Name(A.B)", "Name(A.B, 'parameter')", "Name(A.B, C.D)": "Name" is a
        /// NameValueConverter class; the second argument is its parameter).
        /// </summary>
        public MvxFluentBindingDescription<TTarget, TSource> ByCombining(string combinerName, params string[] properties)
            => Combine(combinerName, properties.Select(MvxCombinedStep.Parse).ToArray());

        private MvxFluentBindingDescription<TTarget, TSource> Combine(string combinerName, MvxCombinedStep[] steps)
        {
            var combiner = MvxBindingNames.Combiner(combinerName);
            To(".");
            return WithConversion(new MvxCombiningConverter(combiner, steps, value => MvxTargetBindings.SetValue(Target, _targetName ?? MvxTargetBindings.DefaultTargetName(Target), value)));
        }
    }

    /// <summary>One source of ByCombining: a path of the data context, maybe through a converter.</summary>
    internal sealed partial class MvxCombinedStep
    {
        private readonly string[] _path;
        private readonly IMvxValueConverter _converter;
        private readonly string[] _parameterPath;
        private readonly object _parameter;

        private MvxCombinedStep(string[] path, IMvxValueConverter converter, string[] parameterPath, object parameter)
        {
            _path = path;
            _converter = converter;
            _parameterPath = parameterPath;
            _parameter = parameter;
        }

        public static MvxCombinedStep OfPath(string[] path) => new MvxCombinedStep(path, null, null, null);

        public static MvxCombinedStep Parse(string text)
        {
            text = text.Trim();
            var open = text.IndexOf('(');
            if (open < 0)
                return OfPath(SplitPath(text));
            if (!text.EndsWith(")"))
                throw new ArgumentException($"Cannot read the binding source {text}");
            var converter = MvxBindingNames.Converter(text.Substring(0, open).Trim());
            var arguments = text.Substring(open + 1, text.Length - open - 2).Split(new[] { ',' }, 2);
            var path = SplitPath(arguments[0].Trim());
            if (arguments.Length == 1)
                return new MvxCombinedStep(path, converter, null, null);
            var parameter = arguments[1].Trim();
            return parameter.Length >= 2 && parameter[0] == '\'' && parameter[parameter.Length - 1] == '\''
                ? new MvxCombinedStep(path, converter, null, parameter.Substring(1, parameter.Length - 2))
                : new MvxCombinedStep(path, converter, SplitPath(parameter), null);
        }

        private static string[] SplitPath(string path)
            => string.IsNullOrEmpty(path) || path == "." ? Array.Empty<string>() : path.Split('.');

        /// <summary>The paths of the data context this step reads.</summary>
        public IEnumerable<string[]> Paths => _parameterPath == null ? new[] { _path } : new[] { _path, _parameterPath };

        public object Evaluate(object root)
        {
            var value = Read(root, _path);
            if (_converter == null)
                return value;
            var parameter = _parameterPath != null ? Read(root, _parameterPath) : _parameter;
            return _converter.Convert(value, typeof(object), parameter, CultureInfo.CurrentUICulture);
        }

        public static object Read(object root, string[] path)
        {
            var current = root;
            for (var i = 0; i < path.Length && current != null; i++)
                current = MvxBindingReflection.GetValue(current, path[i]);
            return current;
        }
    }

    /// <summary>
    /// The converter a ByCombining binding gets: from the data context it reads every step and
    /// lets the combiner make the value. It follows the properties along the steps' paths and
    /// gives the target the new value when one of them changes.
    /// </summary>
    internal sealed partial class MvxCombiningConverter : IMvxValueConverter
    {
        private readonly IMvxValueCombiner _combiner;
        private readonly MvxCombinedStep[] _steps;
        private readonly Action<object> _updateTarget;
        private readonly List<(INotifyPropertyChanged Node, PropertyChangedEventHandler Handler)> _subscriptions = new List<(INotifyPropertyChanged, PropertyChangedEventHandler)>();
        private object _root;

        public MvxCombiningConverter(IMvxValueCombiner combiner, MvxCombinedStep[] steps, Action<object> updateTarget)
        {
            _combiner = combiner;
            _steps = steps;
            _updateTarget = updateTarget;
        }

        public object Convert(object value, Type targetType, object parameter, CultureInfo culture)
        {
            if (!ReferenceEquals(_root, value))
            {
                _root = value;
                Resubscribe();
            }
            return Combine();
        }

        public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture)
            => throw new NotSupportedException("A combined binding does not write back");

        private object Combine()
        {
            var root = _root;
            var sources = _steps.Select(step => (IMvxSourceStep)new MvxCombinedSourceStep(() => step.Evaluate(root))).ToList();
            return _combiner.TryGetValue(sources, out var combined) ? combined : null;
        }

        private void Resubscribe()
        {
            foreach (var (node, handler) in _subscriptions)
                node.PropertyChanged -= handler;
            _subscriptions.Clear();

            foreach (var path in _steps.SelectMany(step => step.Paths))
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
                                _updateTarget(Combine());
                            }
                        };
                        notifying.PropertyChanged += handler;
                        _subscriptions.Add((notifying, handler));
                    }
                    current = MvxBindingReflection.GetValue(current, name);
                }
            }
        }

        private sealed class MvxCombinedSourceStep : IMvxSourceStep
        {
            private readonly Func<object> _read;

            public MvxCombinedSourceStep(Func<object> read)
            {
                _read = read;
            }

            public object GetValue() => _read();
        }
    }

    /// <summary>
    /// Converters and combiners named in bindings, as MvvmCross registers them from the loaded
    /// assemblies: "Name" is the NameValueConverter (or NameConverter) class, and the
    /// NameValueCombiner class, either with a leading "Mvx" ("And" is the built-in MvxAndValueCombiner).
    /// </summary>
    internal static partial class MvxBindingNames
    {
        private static readonly ConcurrentDictionary<string, Type> _types = new ConcurrentDictionary<string, Type>();

        public static IMvxValueConverter Converter(string name)
            => (IMvxValueConverter)Activator.CreateInstance(Find(name, typeof(IMvxValueConverter), "ValueConverter", "Converter"));

        public static IMvxValueCombiner Combiner(string name)
            => (IMvxValueCombiner)Activator.CreateInstance(Find(name, typeof(IMvxValueCombiner), "ValueCombiner"));

        private static Type Find(string name, Type kind, params string[] suffixes)
            => _types.GetOrAdd(kind.Name + ":" + name, _ =>
                AppDomain.CurrentDomain.GetAssemblies()
                    .SelectMany(LoadableTypes)
                    .Where(t => !t.IsAbstract && kind.IsAssignableFrom(t) && t.GetConstructor(Type.EmptyTypes) != null)
                    .FirstOrDefault(t => suffixes.Any(suffix => t.Name == name + suffix || t.Name == "Mvx" + name + suffix))
                ?? throw new InvalidOperationException($"No {kind.Name} is named {name}"));

        private static IEnumerable<Type> LoadableTypes(System.Reflection.Assembly assembly)
        {
            try
            {
                return assembly.GetTypes();
            }
            catch (System.Reflection.ReflectionTypeLoadException e)
            {
                return e.Types.Where(t => t != null);
            }
        }
    }
}
