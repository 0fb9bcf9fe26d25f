/*
 * Data holders for a poll. A Poll owns Questions, each Question owns Choices, and side objects
 * carry flags, answer links and a PointsGiveCompletePoll entry. Lists and nested objects are null
 * until assigned.
 */
using System;
using System.Collections.Generic;

namespace WSClient.Model
{
    public class Poll
    {
        /// <summary>
        /// Poll.Id is a string, while Question.Id and Choice.Id are ints.
        /// </summary>
        public string Id { get; set; }
        public string Title { get; set; }
        public FlagsPoll Flags { get; set; }
        public DateTime DateFrom { get; set; }
        public DateTime DateTo { get; set; }
        public string UrlImage { get; set; }
        public string EffectiveDays { get; set; }
        public List<Question> Questions { get; set; }
        public AnswerLinks AnswerLinks { get; set; }
        public PointsGiveCompletePoll PointsGiveCompletePoll { get; set; }
    }

    public class FlagsPoll
    {
        public Boolean IsEnabled { get; set; }
        public Boolean IsTrivia { get; set; }
    }

    public class Question
    {
        public int Id { get; set; }
        public string Description { get; set; }
		public int Kind { get; set; }
        public Boolean AppliedInCalculation { get; set; }
        public int OrderToShow { get; set; }
        public List<Choice> Choices { get; set; }
    }

    public class Choice
    {
        public int Id { get; set; }
        public string Description { get; set; }
        public FlagsChoice Flags { get; set; }
        public CategoryChoice ChoiceByCategoryPoints { get; set; }
    }

    public class FlagsChoice
    {
        public bool IsCorrect { get; set; }
    }

    /// <summary>
    /// Both fields are strings, unlike the int CategoryId and double PointsGive of
    /// PointsGiveCompletePoll, so moving values between them needs parsing.
    /// </summary>
    public class CategoryChoice
    {
        public string Id { get; set; }
        public string PointsGive { get; set; }
    }

    /// <summary>
    /// MovementId is a string but ForeignId an int; Complete defaults to false.
    /// </summary>
    public class AnswerLinks
    {
        public string MovementId { get; set; }
        public int ForeignId { get; set; }
        public string Url { get; set; }
        public Boolean Complete { get; set; }
    }

    public class PointsGiveCompletePoll
    {
        public int CategoryId { get; set; }
        public double PointsGive { get; set; }
    }
}
