// Stand-in for Android's layout inflation (LayoutInflater reading res/layout) of Xamarin.Android (not served here): written from this app's callers.
using System;
using System.Collections.Concurrent;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using System.Xml.Linq;
using Android.Content;
using Android.Util;

namespace Android.Views
{
    /// <summary>
    /// Builds a layout's views from the app's layout files (Resources/layout/*.xml embedded in the
    /// app assembly): a view per element, its Id from android:id through the app's Resource.Id,
    /// children added to groups; include inflates the named layout, merge adds its children to
    /// the parent; a child gets its parent's kind of LayoutParams. MvxItemTemplate sets a list's
    /// template; MvxBind is handed to the binding inflation under way (MvxLayoutBindings). Tags
    /// resolve to view classes by full name, then simple name, ignoring case; an unknown tag
    /// becomes a plain ViewGroup (with children) or View.
    /// </summary>
    internal static class LayoutFiles
    {
        private static readonly XNamespace AndroidNs = "http://schemas.android.com/apk/res/android";
        private static readonly ConcurrentDictionary<string, Type> _types = new ConcurrentDictionary<string, Type>(StringComparer.OrdinalIgnoreCase);

        /// <summary>The layout's root view (root itself for a merge layout); null when the app has no file for the layout.</summary>
        public static View Inflate(Context context, int resource, ViewGroup root)
        {
            var assembly = AppAssembly(resource);
            var name = assembly == null ? null : ConstantName(assembly, "Layout", resource);
            var document = name == null ? null : Load(assembly, name);
            if (document == null)
                return null;

            var element = document.Root;
            if (element.Name.LocalName == "merge")
            {
                if (root == null)
                    throw new InvalidOperationException("<merge /> can be used only with a valid ViewGroup root");
                AddChildren(assembly, context, element, root);
                return root;
            }

            var view = Create(assembly, context, element);
            root?.AddView(view);
            return view;
        }

        /// <summary>The application's assembly, or else the loaded assembly whose Resource.Layout has the id.</summary>
        private static Assembly AppAssembly(int resource)
        {
            var application = Android.App.Application.Context;
            if (application != null)
                return application.GetType().Assembly;
            return ViewAssemblies().FirstOrDefault(a => ConstantName(a, "Layout", resource) != null);
        }

        private static string ConstantName(Assembly assembly, string type, int id)
        {
            var resourceType = ResourceType(assembly, type);
            return resourceType?.GetFields(BindingFlags.Public | BindingFlags.Static)
                .FirstOrDefault(f => f.IsLiteral && f.FieldType == typeof(int) && (int)f.GetRawConstantValue() == id)?.Name;
        }

        private static Type ResourceType(Assembly assembly, string type)
            => Types(assembly).FirstOrDefault(t => t.Name == type && t.DeclaringType?.Name == "Resource");

        private static XDocument Load(Assembly assembly, string layoutName)
        {
            var resourceName = assembly.GetManifestResourceNames()
                .FirstOrDefault(n => n.EndsWith(".layout." + layoutName + ".xml", StringComparison.OrdinalIgnoreCase));
            if (resourceName == null)
                return null;
            using (var stream = assembly.GetManifestResourceStream(resourceName))
                return XDocument.Load(stream);
        }

        private static View Create(Assembly assembly, Context context, XElement element)
        {
            if (element.Name.LocalName == "include")
                return Include(assembly, context, element);

            var type = Resolve(element.Name.LocalName);
            View view;
            if (type != null)
                view = Construct(type, context);
            else
                view = element.HasElements ? new ViewGroup(context) : new View(context);

            var id = IdOf(assembly, element);
            if (id.HasValue)
                view.Id = id.Value;
            var template = ((string)element.Attributes().FirstOrDefault(a => a.Name.LocalName == "MvxItemTemplate"))?.Split('/').Last();
            var templateId = template == null ? null : ResourceType(assembly, "Layout")?.GetField(template, BindingFlags.Public | BindingFlags.Static);
            if (templateId != null)
                view.GetType().GetProperty("ItemTemplateId")?.SetValue(view, (int)templateId.GetRawConstantValue());
            var bindings = (string)element.Attributes().FirstOrDefault(a => a.Name.LocalName == "MvxBind");
            if (bindings != null)
                MvvmCross.Binding.BindingContext.MvxLayoutBindings.Found(view, bindings);

            if (view is ViewGroup group)
                AddChildren(assembly, context, element, group);
            return view;
        }

        /// <summary>The included layout's root; the include's own android:id, when given, replaces the root's.</summary>
        private static View Include(Assembly assembly, Context context, XElement element)
        {
            var layout = ((string)element.Attribute("layout"))?.Split('/').Last();
            var document = layout == null ? null : Load(assembly, layout);
            if (document == null)
                return new View(context);

            var view = Create(assembly, context, document.Root);
            var id = IdOf(assembly, element);
            if (id.HasValue)
                view.Id = id.Value;
            return view;
        }

        private static void AddChildren(Assembly assembly, Context context, XElement element, ViewGroup group)
        {
            foreach (var child in element.Elements())
            {
                if (child.Name.LocalName == "merge")
                {
                    AddChildren(assembly, context, child, group);
                    continue;
                }
                if (child.Name.LocalName == "include")
                {
                    var layout = ((string)child.Attribute("layout"))?.Split('/').Last();
                    var included = layout == null ? null : Load(assembly, layout);
                    if (included?.Root.Name.LocalName == "merge")
                    {
                        AddChildren(assembly, context, included.Root, group);
                        continue;
                    }
                }
                var view = Create(assembly, context, child);
                view.LayoutParameters = LayoutParamsOf(group, child);
                group.AddView(view);
            }
        }

        /// <summary>The LayoutParams of the parent's own kind (ViewGroup.OwnLayoutParams), sized by layout_width/height.</summary>
        private static ViewGroup.LayoutParams LayoutParamsOf(ViewGroup group, XElement element)
        {
            int Size(string name) => (string)element.Attribute(AndroidNs + name) is "wrap_content" ? ViewGroup.LayoutParams.WrapContent : ViewGroup.LayoutParams.MatchParent;
            return group.OwnLayoutParams(new ViewGroup.LayoutParams(Size("layout_width"), Size("layout_height")));
        }

        /// <summary>The app's Resource.Id value of "@+id/name" or "@id/name"; null without an id or for an unknown name.</summary>
        private static int? IdOf(Assembly assembly, XElement element)
        {
            var value = (string)element.Attribute(AndroidNs + "id");
            if (value == null)
                return null;
            var name = value.Split('/').Last();
            var field = ResourceType(assembly, "Id")?.GetField(name, BindingFlags.Public | BindingFlags.Static);
            return field != null && field.IsLiteral ? (int)field.GetRawConstantValue() : null;
        }

        /// <summary>
        /// The view class of a tag: "TextView" is looked for in Android.Widget, Android.Views and
        /// Android.Webkit first; a qualified tag by its full name; then any view class with the tag's
        /// last segment as its name.
        /// </summary>
        private static Type Resolve(string tag)
        {
            return _types.GetOrAdd(tag, t =>
            {
                var views = ViewAssemblies().SelectMany(Types).Where(x => typeof(View).IsAssignableFrom(x) && !x.IsAbstract).ToList();
                var fullNames = t.Contains('.') ? new[] { t } : new[] { "Android.Widget." + t, "Android.Views." + t, "Android.Webkit." + t };
                var simpleName = t.Split('.').Last();
                return fullNames.Select(n => views.FirstOrDefault(x => string.Equals(x.FullName, n, StringComparison.OrdinalIgnoreCase))).FirstOrDefault(x => x != null)
                    ?? views.FirstOrDefault(x => string.Equals(x.Name, simpleName, StringComparison.OrdinalIgnoreCase));
            });
        }

        /// <summary>Creates the view with (Context, IAttributeSet), else (Context), else the longest constructor taking a Context first (null attrs, 0 styles).</summary>
        private static View Construct(Type type, Context context)
        {
            var constructors = type.GetConstructors();
            var constructor = constructors.FirstOrDefault(c => Matches(c, typeof(Context), typeof(IAttributeSet)))
                ?? constructors.FirstOrDefault(c => Matches(c, typeof(Context)))
                ?? constructors.Where(c => c.GetParameters().FirstOrDefault()?.ParameterType.IsAssignableFrom(typeof(Context)) == true)
                    .OrderByDescending(c => c.GetParameters().Length).FirstOrDefault();
            if (constructor == null)
                return typeof(ViewGroup).IsAssignableFrom(type) ? new ViewGroup(context) : new View(context);

            var arguments = constructor.GetParameters()
                .Select((p, i) => i == 0 ? context : p.ParameterType.IsValueType ? Activator.CreateInstance(p.ParameterType) : null)
                .ToArray();
            try
            {
                return (View)constructor.Invoke(arguments);
            }
            catch (TargetInvocationException e)
            {
                System.Runtime.ExceptionServices.ExceptionDispatchInfo.Capture(e.InnerException).Throw();
                throw;
            }
        }

        private static bool Matches(ConstructorInfo constructor, params Type[] types)
        {
            var parameters = constructor.GetParameters();
            return parameters.Length == types.Length && parameters.Select((p, i) => p.ParameterType == types[i]).All(b => b);
        }

        /// <summary>The stand-in's assembly and the loaded assemblies built on it (AndroidX, MvvmCross, the app).</summary>
        private static IEnumerable<Assembly> ViewAssemblies()
        {
            var android = typeof(View).Assembly;
            var androidName = android.GetName().Name;
            return AppDomain.CurrentDomain.GetAssemblies()
                .Where(a => a == android || (!a.IsDynamic && a.GetReferencedAssemblies().Any(r => r.Name == androidName)));
        }

        private static IEnumerable<Type> Types(Assembly assembly) => assembly.GetTypes();
    }
}
