/*
 * Holds one board story entry parsed from a JSON object: its text, its icon sprite name and three
 * integers that arrive as strings.
 */
using UnityEngine;

namespace BoardStory
{
	public class BoardLines
	{	
		public readonly string line;
		
		public readonly string characterIconName;

		public readonly int expCondition;

		public readonly int stageNumber;

		public readonly int RoundCount;

		public BoardLines( System.Collections.Generic.Dictionary< string, object > story )
		{	
			//boardLines written
			line             = story["Text"] as string;
			
			characterIconName      = story["IconSpriteName"] as string;
			
			string _expConditionStr = story["ExpCondition"] as string;
			
			// int.Parse throws FormatException on non-numeric text and ArgumentNullException when
			// the value is not a string; a missing key throws KeyNotFoundException from the
			// indexer.
			expCondition = int.Parse(_expConditionStr);
			
			string _stageNumberStr = story["StageNumber"] as string;
			
			stageNumber = int.Parse(_stageNumberStr);

			string _roundCountStr = story["RoundCount"] as string;

			RoundCount = int.Parse(_roundCountStr);
		}
	}
}
