/*
 * Loads the board story JSON from Resources with MiniJSON and turns each element of its
 * "BoardStories" array into a BoardLines, in file order. That order sets the slot order that
 * LevelCheck assigns.
 */
using UnityEngine;
using System.Collections;
using MiniJSON;
using System.Collections.Generic;

namespace BoardStory
{
	public class BoardStoryData : MonoBehaviour {
		public readonly List< BoardLines > boardLines = new List< BoardLines >();
		
		public BoardStoryData()
		{
			TextAsset _textAsset = Resources.Load("Story/Text/BoardLines") as TextAsset;
			
			Dictionary < string, object > data = Json.Deserialize( _textAsset.text ) as Dictionary < string, object >;
			
			foreach ( object story in data[ "BoardStories" ] as IList )
			{
				boardLines.Add( new BoardLines( story as Dictionary < string, object > ) );
			}
		}	
	}
}
