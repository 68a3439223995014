// Stand-in for MvvmCross's layout bindings (MvxBind) and custom target bindings (not served here): written from this app's callers.
using System;
using System.Collections.Concurrent;
using System.Collections.Generic;
using System.Linq;
using Android.Views;
using MvvmCross.Binding.BindingContext;
using MvvmCross.Binding.Bindings.Target;
using MvvmCross.Binding.Bindings.Target.Construction;
using MvvmCross.Converters;

namespace MvvmCross.Binding.Bindings.Target
{
    /// <summary>Sets a value on a target in its own way (a custom binding target).</summary>
    public partial interface IMvxTargetBinding
    {
        Type TargetType { get; }

        void SetValue(object value);
    }

    public abstract partial class MvxTargetBinding<TTarget, TValue> : IMvxTargetBinding where TTarget : class
    {
        protected MvxTargetBinding(TTarget target)
        {
            Target = target;
        }

        protected TTarget Target { get; }

        public Type TargetType => typeof(TValue);

        public void SetValue(object value) => SetValue((TValue)value);

        protected abstract void SetValue(TValue value);
    }
}

namespace MvvmCross.Binding.Bindings.Target.Construction
{
    public partial interface IMvxTargetBindingFactoryRegistry
    {
        void RegisterCustomBindingFactory<TView>(string customName, Func<TView, IMvxTargetBinding> creator) where TView : class;
    }

    /// <summary>The custom targets a setup registers (FillTargetFactories): by view type and target name.</summary>
    public partial class MvxTargetBindingFactoryRegistry : IMvxTargetBindingFactoryRegistry
    {
        private readonly ConcurrentDictionary<(Type View, string Name), Func<object, IMvxTargetBinding>> _factories = new ConcurrentDictionary<(Type, string), Func<object, IMvxTargetBinding>>();

        public static MvxTargetBindingFactoryRegistry Current { get; internal set; } = new MvxTargetBindingFactoryRegistry();

        public void RegisterCustomBindingFactory<TView>(string customName, Func<TView, IMvxTargetBinding> creator) where TView : class
            => _factories[(typeof(TView), customName)] = view => creator((TView)view);

        /// <summary>The binding registered for the target's type (or a base type) and the name; null when there is none.</summary>
        internal IMvxTargetBinding Create(object target, string name)
        {
            for (var type = target.GetType(); type != null; type = type.BaseType)
            {
                if (_factories.TryGetValue((type, name), out var factory))
                    return factory(target);
            }
            return null;
        }
    }
}

namespace MvvmCross.Platforms.Android.Core
{
    public abstract partial class MvxAndroidSetup
    {
        /// <summary>Where a setup registers its custom binding targets; run before the app's view is built.</summary>
        protected virtual void FillTargetFactories(IMvxTargetBindingFactoryRegistry registry)
        {
        }

        protected void InitializeBindingBuilder()
        {
            var registry = new MvxTargetBindingFactoryRegistry();
            FillTargetFactories(registry);
            MvxTargetBindingFactoryRegistry.Current = registry;
        }
    }
}

namespace MvvmCross.Binding.BindingContext
{
    /// <summary>
    /// The bindings a layout writes in its views' MvxBind attributes, made live against the binding
    /// context that inflates the layout: "Target Source; Target Source, Converter=Name,
    /// ConverterParameter=Value, Mode=OneWay|TwoWay; Target Name(Source); Target Name(Source,
    /// 'Value' or ParameterSource)", Source a property path of the context's data context ("."
    /// or nothing: the data context itself).
    /// </summary>
    public static partial class MvxLayoutBindings
    {
        [ThreadStatic]
        private static List<(View View, string Text)> _collected;

        /// <summary>The binding context inflating a layout on this thread now (MvvmCross's current binding context).</summary>
        [ThreadStatic]
        public static IMvxBindingContext Current;

        /// <summary>Collects the MvxBind attributes of the views inflated inside inflate, then binds them to the context.</summary>
        public static View Inflate(IMvxBindingContext context, Func<View> inflate)
        {
            var outer = _collected;
            var outerContext = Current;
            var collected = _collected = new List<(View, string)>();
            Current = context;
            View view;
            try
            {
                view = inflate();
            }
            finally
            {
                _collected = outer;
                Current = outerContext;
            }
            var owner = new ContextOwner(context);
            foreach (var (target, text) in collected)
            {
                foreach (var description in Split(text, ';'))
                    Bind(owner, target, description);
            }
            return view;
        }

        /// <summary>Called by the inflater for each view that has an MvxBind attribute.</summary>
        internal static void Found(View view, string text) => _collected?.Add((view, text));

        private static void Bind(IMvxBindingContextOwner owner, View target, string description)
        {
            var parts = Split(description, ',');
            var first = parts[0];
            var space = first.IndexOf(' ');
            var targetName = space < 0 ? first : first.Substring(0, space);
            var source = space < 0 ? string.Empty : first.Substring(space + 1).Trim();
            IMvxValueConverter converter = null;
            object parameter = null;
            bool? twoWay = null;

            var call = source.IndexOf('(');
            if (call > 0 && source.EndsWith(")"))
            {
                var arguments = Split(source.Substring(call + 1, source.Length - call - 2), ',');
                converter = MvxBindingNames.Converter(source.Substring(0, call).Trim());
                source = arguments.FirstOrDefault() ?? string.Empty;
                // Tibet: a quoted text or a number is the parameter itself; a name is a source
                // path whose value is the parameter.
                if (arguments.Count > 1)
                    parameter = IsLiteral(arguments[1]) ? Literal(arguments[1]) : new MvxSourceParameter(arguments[1].Split('.'));
            }
            foreach (var option in parts.Skip(1))
            {
                var equals = option.IndexOf('=');
                var key = equals < 0 ? option : option.Substring(0, equals).Trim();
                var value = equals < 0 ? string.Empty : option.Substring(equals + 1).Trim();
                if (key == "Converter")
                    converter = MvxBindingNames.Converter(value);
                else if (key == "ConverterParameter")
                    parameter = Literal(value);
                else if (key == "Mode")
                    twoWay = value == "TwoWay";
            }

            var path = string.IsNullOrEmpty(source) || source == "." ? Array.Empty<string>() : source.Split('.');
            new MvxLiveBinding(owner, target, targetName, path, converter, parameter, twoWay ?? MvxTargetBindings.IsTwoWayByDefault(target, targetName)).Start();
        }

        private static bool IsLiteral(string text)
            => text[0] == '\'' || text[0] == '"' || double.TryParse(text, System.Globalization.NumberStyles.Float, System.Globalization.CultureInfo.InvariantCulture, out _);

        private static object Literal(string text)
        {
            text = text.Trim();
            return text.Length >= 2 && (text[0] == '\'' || text[0] == '"') ? text.Substring(1, text.Length - 2) : text;
        }

        /// <summary>The parts of text between separators that are outside brackets and quotes, trimmed, empty ones left out.</summary>
        private static List<string> Split(string text, char separator)
        {
            var parts = new List<string>();
            var depth = 0;
            var quote = '\0';
            var start = 0;
            for (var i = 0; i <= text.Length; i++)
            {
                var c = i < text.Length ? text[i] : separator;
                if (quote != '\0')
                {
                    if (c == quote)
                        quote = '\0';
                    if (i < text.Length)
                        continue;
                }
                if (c == '\'' || c == '"')
                    quote = c;
                else if (c == '(')
                    depth++;
                else if (c == ')')
                    depth--;
                else if (c == separator && depth == 0)
                {
                    var part = text.Substring(start, i - start).Trim();
                    if (part.Length > 0)
                        parts.Add(part);
                    start = i + 1;
                }
            }
            return parts;
        }

        private sealed class ContextOwner : IMvxBindingContextOwner
        {
            public ContextOwner(IMvxBindingContext context)
            {
                BindingContext = context;
            }

            public IMvxBindingContext BindingContext { get; set; }
        }
    }

    /// <summary>A converter parameter read from a source path of the data context.</summary>
    internal sealed class MvxSourceParameter
    {
        public MvxSourceParameter(string[] path)
        {
            Path = path;
        }

        public string[] Path { get; }
    }
}
