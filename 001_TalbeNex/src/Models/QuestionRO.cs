/*
 * Defines a Realm-persisted question holding scalar fields, a list of ChoiceRO records and a
 * separate ChoiceNA choice link. Scalar properties use their backing field while unmanaged and the
 * Realm accessors once managed. Choices is created lazily, either as an in-memory list or as the
 * realm's list, depending on that state. When an unmanaged question is added, the nested helper
 * writes the scalars through the setters, adds ChoiceNA and each choice to the same realm, and
 * rebuilds Choices as the managed list.
 */
#pragma warning disable 1591

namespace TalbeNex.Models
{
    using System;
    using System.ComponentModel;
    using System.Runtime.CompilerServices;
    using System.Collections.Generic;
    using Newtonsoft.Json;
    using Realms;
    using Realms.Schema;
    using Realms.Weaving;
    
    [Realms.Preserve(AllMembers = true)]
    [Realms.WovenAttribute(typeof(QuestionRO.RealmHelper))]
    public class QuestionRO : Realms.RealmObject
    {
        private int _Id;
        private string _Description;
        private int _Kind;
        private bool _AppliedInCalculation;
        private int _OrderToShow;
        /// <summary>
        /// Stays null until Choices is first read. After the copy into a realm, it refers to the
        /// realm list.
        /// </summary>
        private IList<ChoiceRO> _Choices;
        private ChoiceRO _ChoiceNA;
        private double _Height;
        private DateTimeOffset _EventDate;
        private string _Score;

        [Preserve]
		[WovenProperty]
        public int Id
        {
            get { return IsManaged ? (int)GetValue("Id") : _Id; }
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
        public int Kind
        {
            get { return IsManaged ? (int)GetValue("Kind") : _Kind; }
            set { if (IsManaged) SetValue("Kind", value); else { _Kind = value; RaisePropertyChanged("Kind"); } }
        }
    
        [Preserve]
		[WovenProperty]
        public bool AppliedInCalculation
        {
            get { return IsManaged ? (bool)GetValue("AppliedInCalculation") : _AppliedInCalculation; }
            set { if (IsManaged) SetValue("AppliedInCalculation", value); else { _AppliedInCalculation = value; RaisePropertyChanged("AppliedInCalculation"); } }
        }
    
        [Preserve]
		[WovenProperty]
        public int OrderToShow
        {
            get { return IsManaged ? (int)GetValue("OrderToShow") : _OrderToShow; }
            set { if (IsManaged) SetValue("OrderToShow", value); else { _OrderToShow = value; RaisePropertyChanged("OrderToShow"); } }
        }
    
        [Preserve]
		[WovenProperty]
        public IList<ChoiceRO> Choices
        {
            get
            {
                // The list is cached on first access. An instance read before it was managed
                // therefore keeps returning its in-memory list until the helper resets this field.
                if (_Choices == null)
                {
                    if (IsManaged)
                        _Choices = GetListValue<ChoiceRO>("Choices");
                    else
                        _Choices = new List<ChoiceRO>();
                }            
                return _Choices;
            }
        }
    
        [Preserve]
		[WovenProperty]
        public ChoiceRO ChoiceNA
        {
            // ChoiceNA is a link to another realm object rather than a scalar, so the managed
            // branch casts through RealmObjectBase in both directions.
            get { return IsManaged ? (ChoiceRO)(RealmObjectBase)GetValue("ChoiceNA") : _ChoiceNA; }
            set { if (IsManaged) SetValue("ChoiceNA", (RealmObjectBase)value); else { _ChoiceNA = value; RaisePropertyChanged("ChoiceNA"); } }
        }
    
        [Preserve]
		[WovenProperty]
        public double Height
        {
            get { return IsManaged ? (double)GetValue("Height") : _Height; }
            set { if (IsManaged) SetValue("Height", value); else { _Height = value; RaisePropertyChanged("Height"); } }
        }
    
        [Preserve]
		[WovenProperty]
        public DateTimeOffset EventDate
        {
            get { return IsManaged ? (DateTimeOffset)GetValue("EventDate") : _EventDate; }
            set { if (IsManaged) SetValue("EventDate", value); else { _EventDate = value; RaisePropertyChanged("EventDate"); } }
        }
    
        [Preserve]
		[WovenProperty]
        public string Score
        {
            get { return IsManaged ? (string)GetValue("Score") : _Score; }
            set { if (IsManaged) SetValue("Score", value); else { _Score = value; RaisePropertyChanged("Score"); } }
        }

        [Preserve]
        public QuestionRO()
        {
        }

        private class RealmHelper : IRealmObjectHelper
        {
            public RealmObjectBase CreateInstance()
            {
                return new QuestionRO();
            }

            [Preserve]
            public void CopyToRealm(RealmObjectBase instance, bool update, bool skipDefaults)
            {
                var question = (QuestionRO)instance;

                if (!skipDefaults || question._Id != 0)
                    question.Id = question._Id;

                if (!skipDefaults || question._Description != null)
                    question.Description = question._Description;

                if (!skipDefaults || question._Kind != 0)
                    question.Kind = question._Kind;

                if (!skipDefaults || question._AppliedInCalculation)
                    question.AppliedInCalculation = question._AppliedInCalculation;

                if (!skipDefaults || question._OrderToShow != 0)
                    question.OrderToShow = question._OrderToShow;

                // The linked choice is added to the same realm, passing update through, before the
                // link is set. When ChoiceNA is null the link is still assigned, even with
                // skipDefaults, which leaves it empty.
                if (question._ChoiceNA != null)
                    question.Realm.Add(question._ChoiceNA, update);
                question.ChoiceNA = question._ChoiceNA;

                if (!skipDefaults || question._Height != 0d)
                    question.Height = question._Height;

                // EventDate is written without the skipDefaults test, so a default DateTimeOffset
                // is stored as well.
                question.EventDate = question._EventDate;

                if (!skipDefaults || question._Score != null)
                    question.Score = question._Score;

                // The list is copied when defaults are not skipped, or when an in-memory list was
                // ever created.
                if (!skipDefaults || question._Choices != null)
                {
                    var unmanagedChoices = question._Choices;
                    // Clearing the cached field makes the next Choices read, now managed, fetch
                    // the realm list. Without this step the adds below would go into the old
                    // in-memory list and never be stored.
                    question._Choices = null;

                    // When skipDefaults is set, existing realm entries are kept and the choices
                    // are appended after them.
                    if (!skipDefaults)
                        question.Choices.Clear();

                    if (unmanagedChoices != null)
                    {
                        foreach (var choice in unmanagedChoices)
                        {
                            // Each choice is added to the realm before it is appended, the same
                            // way as ChoiceNA. A null in-memory list reaches this point only
                            // without skipDefaults, and it leaves the managed list empty.
                            question.Realm.Add(choice, update);
                            question.Choices.Add(choice);
                        }
                    }
                }
            }

            [Preserve]
            public bool TryGetPrimaryKeyValue(RealmObject instance, out object value)
            {
                // Reports that the question has no primary key value.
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
