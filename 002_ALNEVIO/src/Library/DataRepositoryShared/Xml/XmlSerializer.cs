using System;
using System.Collections;
using System.Globalization;
using System.Linq;
using System.Xml.Linq;

namespace Library.DataRepositoryShared.Xml
{
    /// <summary>
    /// Writes objects as XML by their public properties: each object as an element named after
    /// its type, a property as an element named after it, a dictionary as Entry elements and a
    /// list as Item elements (both with the value's Type, since their values may be of any type).
    /// </summary>
    public class XmlSerializer
    {
        /// <summary>
        /// The serializables (one object or a sequence) under the root tag. depth is how many
        /// levels of objects are written property by property (0: all); an object deeper than
        /// that is written as its text. The values of a collection are on the collection's level.
        /// </summary>
        public string ToXml(string rootTag, object serializables, int depth = 0)
        {
            var root = new XElement(rootTag);
            var objects = serializables is IEnumerable && !(serializables is string) ? ((IEnumerable)serializables).Cast<object>() : new[] { serializables };
            foreach (var obj in objects.Where(x => x != null))
                root.Add(ToElement(obj.GetType().Name, obj, 1, depth));
            return root.ToString();
        }

        private static XElement ToElement(string tag, object value, int level, int depth)
        {
            var element = new XElement(tag);
            if (IsPlain(value) || (depth > 0 && level > depth))
            {
                element.Value = ToText(value);
            }
            else if (value is IDictionary)
            {
                foreach (DictionaryEntry entry in (IDictionary)value)
                    element.Add(ToTypedElement("Entry", entry.Value, level, depth, new XAttribute("Key", entry.Key)));
            }
            else if (value is IEnumerable)
            {
                foreach (var item in (IEnumerable)value)
                    element.Add(ToTypedElement("Item", item, level, depth));
            }
            else
            {
                foreach (var property in value.GetType().GetProperties().Where(x => x.CanRead && x.GetIndexParameters().Length == 0))
                {
                    var propertyValue = property.GetValue(value);
                    if (propertyValue != null)
                        element.Add(ToElement(property.Name, propertyValue, level + 1, depth));
                }
            }
            return element;
        }

        private static XElement ToTypedElement(string tag, object value, int level, int depth, params XAttribute[] attributes)
        {
            var element = value != null ? ToElement(tag, value, level, depth) : new XElement(tag);
            element.Add(attributes);
            if (value != null)
                element.SetAttributeValue("Type", value.GetType().FullName);
            return element;
        }

        private static bool IsPlain(object value)
        {
            return value is string || value.GetType().IsPrimitive || value.GetType().IsEnum || value is Guid || value is DateTime || value is decimal || value is TimeSpan;
        }

        private static string ToText(object value)
        {
            if (value is double || value is float)
                return ((IFormattable)value).ToString("R", CultureInfo.InvariantCulture);
            if (value is DateTime)
                return ((DateTime)value).ToString("o", CultureInfo.InvariantCulture);
            if (value is IFormattable)
                return ((IFormattable)value).ToString(null, CultureInfo.InvariantCulture);
            return value.ToString();
        }
    }
}
