/*
 * One question's answer as two strings and a choice id list that starts empty.
 */
using System.Collections.Generic;

namespace WSClient.Model
{
	public class QuestionsAnswers
	{
		public int QuestionID { get; set; }
		public string AnswerLongValue {get;set;}
		public string AnswerStringValue {get;set;}
		public List<int>AnswerChoiceList {get;set;} = new List<int>();
	}
}
