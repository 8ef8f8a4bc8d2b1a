// Stand-in for Silverlight's loading of a control's default style (the phone platform): reads the
// Themes/generic.xaml embedded in the control's assembly and creates the elements of the ControlTemplate
// of the Style for the control, by their clr-namespace among the loaded assemblies. No rendering.
using System.Collections.Generic;
using System.Linq;
using System.Xml.Linq;

namespace System.Windows.Controls
{
    internal static class GenericTheme
    {
        private const string ClrNamespace = "clr-namespace:";
        private static readonly XName XamlName = XName.Get("Name", "http://schemas.microsoft.com/winfx/2006/xaml");

        /// <summary>
        /// Creates the elements of the template for the style key, and gives those with an x:Name by their names.
        /// </summary>
        public static Dictionary<string, DependencyObject> CreateTemplate(Type styleKey, out DependencyObject root)
        {
            var named = new Dictionary<string, DependencyObject>();
            root = null;
            XDocument theme;
            using (var stream = styleKey.Assembly.GetManifestResourceStream("Themes/generic.xaml"))
            {
                if (stream == null) return named;
                theme = XDocument.Load(stream);
            }

            var style = theme.Root.Elements()
                .FirstOrDefault(e => e.Name.LocalName == "Style" && ResolveType(e, (string)e.Attribute("TargetType")) == styleKey);
            var template = style == null ? null : style.Descendants().FirstOrDefault(e => e.Name.LocalName == "ControlTemplate");
            if (template == null) return named;

            foreach (var element in template.Descendants())
            {
                var type = FindType(element.Name.NamespaceName, element.Name.LocalName);
                if (type == null) continue;
                var created = (DependencyObject)Activator.CreateInstance(type);
                root = root ?? created;
                var name = element.Attribute(XamlName);
                if (name != null) named[name.Value] = created;
            }
            return named;
        }

        private static Type ResolveType(XElement scope, string qualifiedName)
        {
            if (qualifiedName == null || !qualifiedName.Contains(":")) return null;
            var parts = qualifiedName.Split(':');
            var xmlns = scope.GetNamespaceOfPrefix(parts[0]);
            return xmlns == null ? null : FindType(xmlns.NamespaceName, parts[1]);
        }

        private static Type FindType(string xmlns, string name)
        {
            if (!xmlns.StartsWith(ClrNamespace)) return null;
            var fullName = xmlns.Substring(ClrNamespace.Length).Split(';')[0] + "." + name;
            return AppDomain.CurrentDomain.GetAssemblies().Select(a => a.GetType(fullName)).FirstOrDefault(t => t != null);
        }
    }
}
