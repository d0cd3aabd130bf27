using System;
using System.Collections.Generic;
using System.Drawing;
using System.Drawing.Drawing2D;
using System.Reflection;
using System.Runtime.Serialization;

namespace GalreVel
{
    /// <summary>
    /// lässt beim Einlesen mit BinaryFormatter nur die Typen zu, die Stil-, Options- und
    /// Projektdateien enthalten; jeder andere Typ wirft eine SerializationException
    /// </summary>
    public sealed class AllowedTypesBinder : SerializationBinder
    {
        /// <summary>
        /// Framework assemblies under the names the files give them (BinaryFormatter writes e.g.
        /// mscorlib for List&lt;T&gt; and System.Drawing for Font); only these are loaded, by their
        /// simple name.
        /// </summary>
        private static readonly string[] frameworkAssemblies = { "mscorlib", "System", "System.Collections", "System.Drawing", "System.Drawing.Common" };

        /// <summary>
        /// Generic collections the files hold, with the comparers that Dictionary and
        /// SortedDictionary write; the last four are not public at compile time.
        /// </summary>
        private static readonly Type[] collections =
        {
            typeof(List<>), typeof(Dictionary<,>), typeof(KeyValuePair<,>), typeof(SortedDictionary<,>),
            typeof(SortedDictionary<,>).GetNestedType("KeyValuePairComparer"),
            typeof(SortedDictionary<,>).Assembly.GetType("System.Collections.Generic.TreeSet`1"),
            typeof(object).Assembly.GetType("System.Collections.Generic.GenericEqualityComparer`1"),
            typeof(object).Assembly.GetType("System.Collections.Generic.GenericComparer`1"),
        };

        /// <summary>
        /// System.Drawing types of the styles: colours, fonts and line dashes
        /// </summary>
        private static readonly Type[] drawingTypes = { typeof(Color), typeof(Font), typeof(FontStyle), typeof(GraphicsUnit), typeof(DashStyle) };

        private readonly Assembly[] assemblies;

        /// <param name="assemblies">Assemblies, deren Typen die Datei enthalten darf</param>
        public AllowedTypesBinder(params Assembly[] assemblies)
        {
            this.assemblies = assemblies;
        }

        /// <summary>
        /// A name that cannot be resolved and a type that is not allowed both throw.
        /// </summary>
        public override Type BindToType(string assemblyName, string typeName)
        {
            Type type = Type.GetType(typeName + ", " + assemblyName, FindAssembly, null, false);
            if (type == null || !IsAllowed(type))
                throw new SerializationException("Unzulässiger Typ in Datei: " + typeName + ", " + assemblyName);
            return type;
        }

        /// <summary>
        /// Decides on the simple name before anything is loaded, for the type and for each of its
        /// type arguments: a given assembly is taken as it is, a listed framework assembly is
        /// loaded by its simple name, any other name gives null.
        /// </summary>
        private Assembly FindAssembly(AssemblyName name)
        {
            foreach (Assembly assembly in assemblies)
                if (assembly.GetName().Name == name.Name)
                    return assembly;
            if (Array.IndexOf(frameworkAssemblies, name.Name) >= 0)
                return Assembly.Load(name.Name);
            return null;
        }

        /// <summary>
        /// Arrays are judged by their element type, generic types only as one of the collections
        /// with allowed type arguments. Then any type from the given assemblies passes (their
        /// enums too), as do primitives, string and the System.Drawing types.
        /// </summary>
        private bool IsAllowed(Type type)
        {
            if (type.IsArray)
                return IsAllowed(type.GetElementType());
            if (type.IsGenericType)
            {
                if (Array.IndexOf(collections, type.GetGenericTypeDefinition()) < 0)
                    return false;
                foreach (Type arg in type.GetGenericArguments())
                    if (!IsAllowed(arg))
                        return false;
                return true;
            }
            if (Array.IndexOf(assemblies, type.Assembly) >= 0)
                return true;
            return type.IsPrimitive || type == typeof(string) || Array.IndexOf(drawingTypes, type) >= 0;
        }
    }
}
