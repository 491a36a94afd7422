/*
 * Makes WMI query results bindable to a grid whose columns come from the query rather than from a
 * fixed class. Each row wraps a name-to-value dictionary and is identified by the string form of
 * its first selected property. Through ITypedList, the list supplies one read-only column
 * descriptor per selected property, and each descriptor reads its value through the row's indexer.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Linq;

namespace Melretro.SQLdoctor.Common.RealTime.GridData
{
    /// <summary>
    /// One WMI instance as a grid row: its property values by name. Rows with the same key (the first property) are
    /// the same instance; Merge takes the other row's values.
    /// </summary>
    public class RealTimeGridData
    {
        /// <summary>
        /// This is the caller's dictionary itself, so Merge writes into it.
        /// </summary>
        private readonly Dictionary<string, object> _values;

        public RealTimeGridData(Dictionary<string, object> values, string key)
        {
            _values = values;
            // Throws when the key property is missing; a null key value becomes an empty string.
            Key = Convert.ToString(values[key]);
        }

        public string Key { get; private set; }

        public object this[string property]
        {
            // Throws for a property the row does not have.
            get { return _values[property]; }
        }

        public void Merge(RealTimeGridData other)
        {
            if (other == null)
                return;
            // Adds or overwrites values but never removes any, and Key stays as computed in the
            // constructor.
            foreach (KeyValuePair<string, object> value in other._values)
                _values[value.Key] = value.Value;
        }

        public override bool Equals(object obj)
        {
            var other = obj as RealTimeGridData;
            // Rows are equal when their keys match, whatever their other values, which is
            // consistent with GetHashCode.
            return other != null && other.Key == Key;
        }

        public override int GetHashCode()
        {
            return Key == null ? 0 : Key.GetHashCode();
        }
    }

    /// <summary>The rows of a category, whose columns are the properties that the query selected.</summary>
    public class RealTimeGridDataList : List<RealTimeGridData>, ITypedList
    {
        private readonly PropertyDescriptorCollection _columns;

        public RealTimeGridDataList(string[] properties, IEnumerable<Dictionary<string, object>> rows)
        {
            _columns = new PropertyDescriptorCollection(properties.Select(p => (PropertyDescriptor)new Column(p)).ToArray());
            // The first property is each row's key, so an empty property list throws here.
            AddRange(rows.Select(r => new RealTimeGridData(r, properties[0])));
        }

        public PropertyDescriptorCollection GetItemProperties(PropertyDescriptor[] listAccessors)
        {
            return _columns;
        }

        public string GetListName(PropertyDescriptor[] listAccessors)
        {
            return string.Empty;
        }

        private class Column : PropertyDescriptor
        {
            public Column(string name) : base(name, null) { }
            public override Type ComponentType { get { return typeof(RealTimeGridData); } }
            public override bool IsReadOnly { get { return true; } }
            public override Type PropertyType { get { return typeof(object); } }
            public override bool CanResetValue(object component) { return false; }
            /// <summary>
            /// Reads through the row's indexer, so a row missing this property throws.
            /// </summary>
            public override object GetValue(object component) { return ((RealTimeGridData)component)[Name]; }
            public override void ResetValue(object component) { }
            public override void SetValue(object component, object value) { }
            public override bool ShouldSerializeValue(object component) { return false; }
        }
    }
}
