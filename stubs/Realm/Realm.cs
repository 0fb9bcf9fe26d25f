// Stand-in for Realm: an in-memory object store shared by every Realm instance of the process.
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using Realms.Weaving;

namespace Realms
{
    public class RealmConfiguration
    {
        public bool ShouldDeleteIfMigrationNeeded { get; set; }
    }

    /// <summary>
    /// A handle on the process's one store: every instance sees the same rows. Changes are allowed
    /// only between BeginWrite and Commit.
    /// </summary>
    public class Realm
    {
        static readonly List<RealmObjectBase> rows = new List<RealmObjectBase>();

        // Store-wide, like the rows, so an object added through one instance can be changed inside
        // a write begun on another.
        static bool inWrite;

        Realm()
        {
        }

        public static Realm GetInstance(RealmConfiguration config)
        {
            return new Realm();
        }

        public Transaction BeginWrite()
        {
            inWrite = true;
            return new Transaction(this);
        }

        internal void EndWrite()
        {
            inWrite = false;
        }

        internal void EnsureInWrite()
        {
            if (!inWrite)
                throw new InvalidOperationException("Cannot modify managed objects outside of a write transaction.");
        }

        /// <summary>
        /// Stores the object and the unmanaged objects it links to. A woven class copies its own
        /// values in through its helper; a plain one keeps them in its properties.
        /// </summary>
        public T Add<T>(T obj, bool update = false) where T : RealmObject
        {
            EnsureInWrite();
            if (obj.IsManaged)
                return obj;

            obj.Manage(this);
            lock (rows)
                rows.Add(obj);

            var woven = obj.GetType().GetCustomAttribute<WovenAttribute>();
            if (woven != null)
            {
                var helper = (IRealmObjectHelper)Activator.CreateInstance(woven.HelperType, nonPublic: true);
                helper.CopyToRealm(obj, update, false);
            }
            else
            {
                foreach (var property in obj.GetType().GetProperties(BindingFlags.Public | BindingFlags.Instance))
                {
                    if (property.GetIndexParameters().Length > 0 || property.Name == nameof(RealmObjectBase.Realm))
                        continue;
                    var value = property.GetValue(obj);
                    if (value is RealmObject link)
                        Add(link, update);
                    else if (value is System.Collections.IEnumerable list && !(value is string))
                        foreach (var item in list.OfType<RealmObject>().ToList())
                            Add(item, update);
                }
            }
            return obj;
        }

        public void Remove(RealmObject obj)
        {
            EnsureInWrite();
            lock (rows)
                rows.Remove(obj);
        }

        public void RemoveAll<T>() where T : RealmObject
        {
            EnsureInWrite();
            lock (rows)
                rows.RemoveAll(x => x is T);
        }

        /// <summary>
        /// A live query: each enumeration reads the store as it is then.
        /// </summary>
        public IQueryable<T> All<T>() where T : RealmObject
        {
            return Rows<T>().AsQueryable();
        }

        static IEnumerable<T> Rows<T>()
        {
            RealmObjectBase[] snapshot;
            lock (rows)
                snapshot = rows.ToArray();
            foreach (var row in snapshot)
                if (row is T item)
                    yield return item;
        }
    }

    public class Transaction
    {
        readonly Realm realm;

        internal Transaction(Realm realm)
        {
            this.realm = realm;
        }

        public void Commit()
        {
            realm.EndWrite();
        }
    }
}
