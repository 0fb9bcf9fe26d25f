/*
 * Realm-persisted poll with a title, a validity window, an image URL and effective days, holding
 * its own questions.
 */
using System;
using System.Collections.Generic;
using Realms;

namespace TalbeNex.Models
{
    public class PollRO:RealmObject
    {
        public string Id { get; set; }
        public string Title { get; set; }
        public DateTimeOffset DateFrom { get; set; }
        public DateTimeOffset DateTo { get; set; }
        public string UrlImage { get; set; }
        public string EffectiveDays { get; set; }
        /// <summary>
        /// Getter-only list: Realm manages this collection, so questions are added to it rather
        /// than assigned.
        /// </summary>
        public IList<QuestionRO> Questions { get; }
    }
}
