// Stand-in for Realm: the base of stored objects; once managed, woven properties live in the realm.
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Reflection;

namespace Realms
{
    public abstract class RealmObjectBase : INotifyPropertyChanged
    {
        Dictionary<string, object> values;

        public event PropertyChangedEventHandler PropertyChanged;

        /// <summary>
        /// Supplies the list behind getter-only IList auto-properties (such as PollRO.Questions),
        /// as the woven code of the real library would.
        /// </summary>
        protected RealmObjectBase()
        {
            foreach (var property in GetType().GetProperties(BindingFlags.Public | BindingFlags.Instance))
            {
                var type = property.PropertyType;
                if (property.CanWrite || !type.IsGenericType || type.GetGenericTypeDefinition() != typeof(IList<>))
                    continue;
                var field = property.DeclaringType.GetField($"<{property.Name}>k__BackingField", BindingFlags.NonPublic | BindingFlags.Instance);
                if (field != null && field.GetValue(this) == null)
                    field.SetValue(this, Activator.CreateInstance(typeof(List<>).MakeGenericType(type.GetGenericArguments())));
            }
        }

        public bool IsManaged => Realm != null;

        public Realm Realm { get; private set; }

        internal void Manage(Realm realm)
        {
            Realm = realm;
            values = new Dictionary<string, object>();
        }

        /// <summary>
        /// A value never written reads as its type's default.
        /// </summary>
        protected object GetValue(string propertyName)
        {
            if (values.TryGetValue(propertyName, out var value))
                return value;
            var type = GetType().GetProperty(propertyName).PropertyType;
            return type.IsValueType ? Activator.CreateInstance(type) : null;
        }

        protected void SetValue(string propertyName, object value)
        {
            Realm.EnsureInWrite();
            values[propertyName] = value;
            // Raised at once, inside the write, and only for writes through this object; Realm
            // raises PropertyChanged on a managed object from its change notifications after the
            // write is committed.
            RaisePropertyChanged(propertyName);
        }

        protected IList<T> GetListValue<T>(string propertyName)
        {
            if (!values.TryGetValue(propertyName, out var list))
                values[propertyName] = list = new List<T>();
            return (IList<T>)list;
        }

        protected void RaisePropertyChanged(string propertyName)
        {
            PropertyChanged?.Invoke(this, new PropertyChangedEventArgs(propertyName));
        }
    }

    public abstract class RealmObject : RealmObjectBase
    {
    }
}
