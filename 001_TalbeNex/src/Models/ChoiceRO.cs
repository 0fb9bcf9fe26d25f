/*
 * Defines a Realm-persisted choice with an integer id, a text description and a selected flag.
 * Each property reads and writes its backing field until the object is managed by a realm, and
 * uses the Realm accessors by property name after that. The nested helper creates instances, and
 * when an unmanaged choice is added it copies the backing fields into the managed store.
 */
#pragma warning disable 1591

namespace TalbeNex.Models
{
    using System.ComponentModel;
    using System.Runtime.CompilerServices;
    using Newtonsoft.Json;
    using Realms;
    using Realms.Schema;
    using Realms.Weaving;
    
    [Realms.Preserve(AllMembers = true)]
    [Realms.WovenAttribute(typeof(ChoiceRO.RealmHelper))]
    public class ChoiceRO : Realms.RealmObject
    {
        private int _Id;
        private string _Description;
        private bool _IsSelected;

        [Preserve]
		[WovenProperty]
        public int Id
        {
            get { return IsManaged ? (int)GetValue("Id") : _Id; }
            // Only the unmanaged branch raises PropertyChanged here, after the field is stored;
            // the managed branch hands the value to SetValue.
            set { if (IsManaged) SetValue("Id", value); else { _Id = value; RaisePropertyChanged("Id"); } }
        }
    
        [Preserve]
		[WovenProperty]
        public string Description
        {
            get { return IsManaged ? (string)GetValue("Description") : _Description; }
            set { if (IsManaged) SetValue("Description", value); else { _Description = value; RaisePropertyChanged("Description"); } }
        }
    
        [Preserve]
		[WovenProperty]
        public bool IsSelected
        {
            get { return IsManaged ? (bool)GetValue("IsSelected") : _IsSelected; }
            set { if (IsManaged) SetValue("IsSelected", value); else { _IsSelected = value; RaisePropertyChanged("IsSelected"); } }
        }

        [Preserve]
        public ChoiceRO()
        {
        }

        private class RealmHelper : IRealmObjectHelper
        {
            public RealmObjectBase CreateInstance()
            {
                return new ChoiceRO();
            }

            [Preserve]
            public void CopyToRealm(RealmObjectBase instance, bool update, bool skipDefaults)
            {
                var choice = (ChoiceRO)instance;

                // When skipDefaults is set, fields still at their default (0, null, false) are not
                // written, so the stored values stay as they are. Otherwise every field is copied.
                // Each assignment goes through the property setter, which by now takes the managed
                // branch.
                if (!skipDefaults || choice._Id != 0)
                    choice.Id = choice._Id;

                if (!skipDefaults || choice._Description != null)
                    choice.Description = choice._Description;

                if (!skipDefaults || choice._IsSelected)
                    choice.IsSelected = choice._IsSelected;
            }

            [Preserve]
            public bool TryGetPrimaryKeyValue(RealmObject instance, out object value)
            {
                // Reports that this type has no primary key value.
                value = null;
                return false;
            }

            [Preserve]
            public RealmHelper()
            {
            }
        }
    }
}
