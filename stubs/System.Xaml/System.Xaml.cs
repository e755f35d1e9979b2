// Stand-in for .NET Framework's System.Xaml: .NET on Linux has none, no package serves one, and
// Mono's cannot load these workflows. It holds only the members that ParallelWorkflow.g.cs and the
// System.Activities stand-in call, and it loads a XAML document into objects: element names in
// clr-namespace, XmlnsDefinition and x: namespaces, x:TypeArguments, attributes through the member
// type's TypeConverter, property elements (protected ones on the root when allowed) and content
// properties. A Func<T> member is loaded deferred: each call creates its content anew.
// No XAML writing, no markup extensions; the access level is taken, not enforced.
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Linq;
using System.Reflection;
using System.Windows.Markup;
using System.Xml;
using System.Xml.Linq;

namespace System.Windows.Markup
{
    [AttributeUsage(AttributeTargets.Assembly, AllowMultiple = true)]
    public sealed class XmlnsDefinitionAttribute : Attribute
    {
        public XmlnsDefinitionAttribute(string xmlNamespace, string clrNamespace)
        {
            XmlNamespace = xmlNamespace;
            ClrNamespace = clrNamespace;
        }

        public string XmlNamespace { get; }

        public string ClrNamespace { get; }
    }

    [AttributeUsage(AttributeTargets.Class, Inherited = true)]
    public sealed class ContentPropertyAttribute : Attribute
    {
        public ContentPropertyAttribute(string name)
        {
            Name = name;
        }

        public string Name { get; }
    }
}

namespace System.Xaml.Permissions
{
    public sealed class XamlAccessLevel
    {
        private XamlAccessLevel()
        {
        }

        public static XamlAccessLevel PrivateAccessTo(Type type)
        {
            return new XamlAccessLevel();
        }
    }
}

namespace System.Xaml
{
    public class XamlSchemaContext
    {
        public XamlSchemaContext()
            : this(AppDomain.CurrentDomain.GetAssemblies())
        {
        }

        public XamlSchemaContext(IEnumerable<Assembly> referenceAssemblies)
        {
            ReferenceAssemblies = referenceAssemblies.ToList();
        }

        internal IList<Assembly> ReferenceAssemblies { get; }
    }

    public class XamlXmlReaderSettings
    {
        public Assembly LocalAssembly { get; set; }

        public bool AllowProtectedMembersOnRoot { get; set; }
    }

    public class XamlObjectWriterSettings
    {
        public object RootObjectInstance { get; set; }

        public Permissions.XamlAccessLevel AccessLevel { get; set; }
    }

    public abstract class XamlReader : IDisposable
    {
        internal XElement Root;
        internal XamlXmlReaderSettings Settings;

        void IDisposable.Dispose()
        {
        }
    }

    public class XamlXmlReader : XamlReader
    {
        /// <summary>
        /// The schemaContext argument is ignored and the whole document is loaded at once, so types
        /// are resolved only through the writer's context, whereas System.Xaml's reader uses its
        /// own schema context and reads a node stream.
        /// </summary>
        public XamlXmlReader(XmlReader xmlReader, XamlSchemaContext schemaContext, XamlXmlReaderSettings settings)
        {
            Root = XElement.Load(xmlReader);
            Settings = settings;
        }
    }

    public abstract class XamlWriter : IDisposable
    {
        internal abstract void WriteAll(XamlReader reader);

        void IDisposable.Dispose()
        {
        }
    }

    public class XamlObjectWriter : XamlWriter
    {
        private static readonly XNamespace XamlLanguage = "http://schemas.microsoft.com/winfx/2006/xaml";
        private readonly XamlSchemaContext schemaContext;
        private readonly XamlObjectWriterSettings settings;
        private Assembly localAssembly;

        public XamlObjectWriter(XamlSchemaContext schemaContext, XamlObjectWriterSettings settings)
        {
            this.schemaContext = schemaContext;
            this.settings = settings;
        }

        internal override void WriteAll(XamlReader reader)
        {
            localAssembly = reader.Settings.LocalAssembly;
            Create(reader.Root, settings.RootObjectInstance, reader.Settings.AllowProtectedMembersOnRoot);
        }

        private object Create(XElement element, object instance, bool allowProtected)
        {
            Type type = ResolveType(element.Name, element.Attribute(XamlLanguage + "TypeArguments")?.Value, element);
            instance = instance ?? Activator.CreateInstance(type);
            foreach (XAttribute attribute in element.Attributes())
            {
                if (!attribute.IsNamespaceDeclaration && attribute.Name.Namespace != XamlLanguage)
                {
                    Set(instance, Member(type, attribute.Name.LocalName, allowProtected), attribute.Value);
                }
            }
            foreach (XElement child in element.Elements())
            {
                int dot = child.Name.LocalName.IndexOf('.');
                if (dot > 0)
                {
                    // Only the first child of a property element is used and any others are
                    // dropped, unlike System.Xaml, which adds every child to a collection member.
                    Set(instance, Member(type, child.Name.LocalName.Substring(dot + 1), allowProtected), child.Elements().First());
                }
                else
                {
                    string content = type.GetCustomAttribute<ContentPropertyAttribute>()?.Name
                        ?? throw new InvalidOperationException(String.Format("Type '{0}' has no content property.", type));
                    Set(instance, Member(type, content, false), child);
                }
            }
            return instance;
        }

        private static PropertyInfo Member(Type type, string name, bool allowProtected)
        {
            PropertyInfo member = type.GetProperty(name, BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.Instance);
            MethodInfo setter = member?.GetSetMethod(true);
            if (setter == null || !(setter.IsPublic || (allowProtected && setter.IsFamily)))
            {
                // System.Xaml reports an unknown member with XamlObjectWriterException; this stub
                // throws InvalidOperationException.
                throw new InvalidOperationException(String.Format("Cannot set unknown member '{0}.{1}'.", type, name));
            }
            return member;
        }

        private void Set(object instance, PropertyInfo member, object value)
        {
            Type type = member.PropertyType;
            if (value is string text)
            {
                value = TypeDescriptor.GetConverter(type).ConvertFromInvariantString(text);
            }
            else if (type.IsGenericType && type.GetGenericTypeDefinition() == typeof(Func<>))
            {
                XElement content = (XElement)value;
                value = typeof(XamlObjectWriter).GetMethod(nameof(Defer), BindingFlags.NonPublic | BindingFlags.Static)
                    .MakeGenericMethod(type.GetGenericArguments()).Invoke(null, new object[] { (Func<object>)(() => Create(content, null, false)) });
            }
            else
            {
                value = Create((XElement)value, null, false);
            }
            member.SetValue(instance, value);
        }

        private static Func<T> Defer<T>(Func<object> create)
        {
            return () => (T)create();
        }

        private Type ResolveType(XName name, string typeArguments, XElement scope)
        {
            string typeName = name.LocalName;
            Type[] arguments = typeArguments?.Split(',').Select(argument => ResolveArgument(argument.Trim(), scope)).ToArray();
            if (arguments != null)
            {
                typeName += "`" + arguments.Length;
            }
            Type type = null;
            string xmlNamespace = name.NamespaceName;
            if (name.Namespace == XamlLanguage)
            {
                type = Type.GetType("System." + typeName);
            }
            else if (xmlNamespace.StartsWith("clr-namespace:"))
            {
                string[] parts = xmlNamespace.Substring("clr-namespace:".Length).Split(";assembly=");
                Assembly assembly = parts.Length > 1 ? Assembly.Load(parts[1]) : localAssembly;
                type = assembly.GetType(parts[0] + "." + typeName);
            }
            else
            {
                type = schemaContext.ReferenceAssemblies
                    .SelectMany(assembly => assembly.GetCustomAttributes<XmlnsDefinitionAttribute>()
                        .Where(definition => definition.XmlNamespace == xmlNamespace)
                        .Select(definition => assembly.GetType(definition.ClrNamespace + "." + typeName)))
                    .FirstOrDefault(found => found != null);
            }
            if (type == null)
            {
                throw new InvalidOperationException(String.Format("Cannot resolve type '{0}'.", name));
            }
            return arguments == null ? type : type.MakeGenericType(arguments);
        }

        private Type ResolveArgument(string qualifiedName, XElement scope)
        {
            string[] parts = qualifiedName.Split(':');
            XNamespace xmlNamespace = parts.Length > 1 ? scope.GetNamespaceOfPrefix(parts[0]) : scope.GetDefaultNamespace();
            return ResolveType(xmlNamespace + parts[parts.Length - 1], null, scope);
        }
    }

    public static class XamlServices
    {
        public static void Transform(XamlReader xamlReader, XamlWriter xamlWriter)
        {
            xamlWriter.WriteAll(xamlReader);
        }
    }
}
