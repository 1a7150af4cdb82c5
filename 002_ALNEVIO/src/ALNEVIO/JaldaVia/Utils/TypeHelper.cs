using System;
using System.Dynamic;
using System.Linq;
using System.Reflection;
using System.Runtime.CompilerServices;
using Microsoft.CSharp.RuntimeBinder;
using Binder = Microsoft.CSharp.RuntimeBinder.Binder;

namespace ALNEVIO.JaldaVia.Utils
{
    /// <summary>
    /// Reads and writes members by name: public properties of CLR objects, and the members of
    /// dynamic objects (model items) through the C# runtime binder, as `dynamic` code would.
    /// </summary>
    public static class TypeHelper
    {
        /// <summary>
        /// Follows a dotted path such as "Settings.EnergySettings"; null when a step is null.
        /// </summary>
        public static object GetPropertyValueFromPath(object obj, string path)
        {
            foreach (var name in path.Split('.'))
            {
                if (obj == null)
                    return null;
                obj = GetValue(obj, name);
            }
            return obj;
        }

        /// <summary>
        /// Sets every readable property of from that to also has and can be set; returns to.
        /// </summary>
        public static object CopyProperties(object from, object to)
        {
            var names = from.GetType().GetProperties().Where(p => p.CanRead && p.GetIndexParameters().Length == 0).Select(p => p.Name);
            if (from is DynamicObject dynamicFrom)
                names = names.Union(dynamicFrom.GetDynamicMemberNames());

            foreach (var name in names.ToList())
            {
                var property = ClrProperty(to, name);
                if (property != null ? property.CanWrite : PropertyExists(to, name))
                    SetProperty(to, name, GetValue(from, name));
            }
            return to;
        }

        public static bool PropertyExists(object obj, string propertyName)
        {
            if (obj == null)
                return false;
            if (ClrProperty(obj, propertyName) != null)
                return true;
            if (!(obj is IDynamicMetaObjectProvider))
                return false;
            try
            {
                GetDynamic(obj, propertyName);
                return true;
            }
            catch (RuntimeBinderException)
            {
                return false;
            }
        }

        public static void SetProperty(object obj, string propertyName, object value)
        {
            var property = ClrProperty(obj, propertyName);
            if (property != null && property.CanWrite)
                property.SetValue(obj, value, null);
            else
                SetDynamic(obj, propertyName, value);
        }

        /// <summary>
        /// The default of T when the member is absent or holds no T.
        /// </summary>
        public static T GetProperty<T>(this object obj, string propertyName)
        {
            return PropertyExists(obj, propertyName) && GetValue(obj, propertyName) is T value ? value : default(T);
        }

        private static object GetValue(object obj, string name)
        {
            var property = ClrProperty(obj, name);
            return property != null ? property.GetValue(obj, null) : GetDynamic(obj, name);
        }

        private static PropertyInfo ClrProperty(object obj, string name)
        {
            return obj.GetType().GetProperties().FirstOrDefault(p => p.Name == name && p.GetIndexParameters().Length == 0);
        }

        private static object GetDynamic(object obj, string name)
        {
            var binder = Binder.GetMember(CSharpBinderFlags.None, name, typeof(TypeHelper), new[] { CSharpArgumentInfo.Create(CSharpArgumentInfoFlags.None, null) });
            var site = CallSite<Func<CallSite, object, object>>.Create(binder);
            return site.Target(site, obj);
        }

        private static void SetDynamic(object obj, string name, object value)
        {
            var binder = Binder.SetMember(CSharpBinderFlags.None, name, typeof(TypeHelper), new[] { CSharpArgumentInfo.Create(CSharpArgumentInfoFlags.None, null), CSharpArgumentInfo.Create(CSharpArgumentInfoFlags.None, null) });
            var site = CallSite<Func<CallSite, object, object, object>>.Create(binder);
            site.Target(site, obj, value);
        }
    }
}
