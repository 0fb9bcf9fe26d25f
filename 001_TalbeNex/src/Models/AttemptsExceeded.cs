/*
 * Plain data holder pairing a client number with a date.
 */
using System;

namespace TalbeNex.Models
{
    public class AttemptsExceeded
    {
        public string NumberClient { get; set; }
        public DateTime Date { get; set; }

    }
}
