/*
 * Shows board story lines, a text and a character icon that fade in, once the player's experience
 * reaches each line's threshold for the current stage and round. Start reads the stage and round
 * from PlayerPrefs. LevelCheck then copies the matching lines not yet shown from BoardStoryData
 * into three static dictionaries keyed by slot index. While startFlag is set, Update runs
 * PlayerStart, which shows the first reached slot and removes it. BoardStoryOff fades the board
 * out and marks the line as shown in PlayerPrefs.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

namespace BoardStory
{
	public class BoardStoryControl : MonoBehaviour {
		 [SerializeField]
		private TweenAlpha BoardAlpha;

		[SerializeField]
		private UILabel Lines;

		[SerializeField]
		private string[] Texts;

		[SerializeField]
		private UISprite characterIcon;
		
		public List < Enemy > enemies;
		
		/// <summary>
		/// These map a slot index to its text, threshold and icon; being static, every instance
		/// shares them.
		/// </summary>
		private static Dictionary<int, string> LinesBox = new Dictionary<int, string>();
		private static Dictionary<int, int> ExpconditionBox = new Dictionary<int, int>();
		private static Dictionary<int, string> IconBox = new Dictionary<int, string>();

		private int  storyNumber = 0;
		
		private int listLong = 0;
		
		private string SelectBox;

		private string iconSpriteName;
		
		private long CreateSwitch;

		private bool CreateOnce = false;

		/// <summary>
		/// Threshold of the last line shown; LevelCheck compares against it instead of the current
		/// experience when OnceSet is false.
		/// </summary>
		private static int TemporarySaveEXPData;
		
		private static int ExpconditionSave = -1;
		
		/// <summary>
		/// Static; LevelCheck clears it, and Update sets it again whenever
		/// ExpControlCenter.cantTouch is true.
		/// </summary>
		private static bool OnceSet = true;

		private int roundCount = 0;

		private static bool StartFlag = false;

		private static int RoundSave = -1;

		private static int StageNumberSave = -1;

		private BoardStoryData data;
		
		public bool startFlag
		{
			get
			{
				return StartFlag;
			}
			set
			{
				StartFlag = value;
			}
		}

		private int _ExpBox = 0;
		
		void Start()
		{	
			// PlayerPrefs.GetInt returns 0 for a missing key; only stage 2 turns the shared flag
			// on here.
			if(PlayerPrefs.GetInt("StageNumber")==2)
			{
			startFlag = true;
			}
			data = new BoardStoryData ();
			SetRoundCount();
			StageNumberSave = PlayerPrefs.GetInt("StageNumber");

			// A stored 0 means no round has been recorded yet, so the current one is saved; on a
			// round change the old round's shown flags are deleted.
			if (PlayerPrefs.GetInt("NowRound") == 0)
			{
				PlayerPrefs.SetInt("NowRound",roundCount);
			}
			else if(roundCount != PlayerPrefs.GetInt("NowRound"))
			{
				// Static, so ClearRemoveList still reads the previous round after NowRound has
				// been overwritten.
				RoundSave = PlayerPrefs.GetInt("NowRound");
				PlayerPrefs.SetInt("NowRound",roundCount);
				StartCoroutine(ClearRemoveList());
			}

			// Cleared before LevelCheck refills them, so slots from an earlier screen do not
			// linger.
			LinesBox.Clear();
			IconBox.Clear();
			ExpconditionBox.Clear();
			
			int _level = PlayerPrefs.GetInt("StageNumber");
			
			StartCoroutine("LevelCheck",_level);
		}
		
		IEnumerator ClearRemoveList()
		{
			foreach (BoardLines _lines in data.boardLines)
			{
				// For old round 2, stage 1 and threshold 30 this deletes "Round_2_1_30", one key
				// per frame.
				PlayerPrefs.DeleteKey("Round_"+RoundSave.ToString()+"_"+StageNumberSave.ToString() + "_" + _lines.expCondition.ToString());
				
				yield return null;
			}
		}

		void Update()
		{
			if(!CreateOnce)
			{
			StartCoroutine("OnceFlagReset");
			}
			
			if(!OnceSet && ExpControlCenter.cantTouch)
			{
			OnceSet = true;
			}
			
			
			if(startFlag)
			{
			StartCoroutine("PlayerStart");
			}
		}
		
		IEnumerator PlayerStart()
		{
			// No line is shown while a level-up is in progress.
			if(Linker.Get<ExpControlCenter>().LevelUpingFlag){yield break;}
			
			for (int i = 0; i < listLong; i++)
			{
				
				int ExpBox = Linker.Get<ExpControlCenter>().ExpValue;
				
				// listLong never shrinks, so slots that were already removed are skipped here.
				if(!ExpconditionBox.ContainsKey(i))
				{
					continue;
				}
				
				// Shows at most one line per run: with slots 0:30 and 1:50, experience 35 shows
				// slot 0 and leaves slot 1 waiting.
				if (ExpBox >= ExpconditionBox[i])
				{
					storyNumber = i;
					
					_ExpBox = ExpconditionBox[i];
					
					TemporarySaveEXPData = _ExpBox;
					
					CreateOnce = false;
					
					// Must run before the removals below, because it reads the text and icon
					// stored at storyNumber.
					BoardStoryOn();
					
					ExpconditionBox.Remove(i);
					IconBox.Remove(i);
					LinesBox.Remove(i);
					
					yield break;
				}
			}
			yield return null;
		}
		
		IEnumerator OnceFlagReset()
		{
			CreateOnce = true;
			
			StopCoroutine("OnceFlagReset");
			
			yield return null;
		}
		
		/// <summary>
		/// Fills slots 0, 1, 2… in data order with lines for this stage and round whose threshold
		/// is not yet passed and whose key does not hold "false".
		/// </summary>
		IEnumerator LevelCheck(int _level)
		{
			int i = 0;
			
			if(OnceSet)
			{
				OnceSet = false;
				
				if(data.boardLines !=null )
				{
					foreach (BoardLines _lines in data.boardLines)
					{
						if(_lines.stageNumber == _level && _lines.RoundCount == roundCount)
						{
							// With experience 20 and thresholds 10, 30 and 50, slot 0 gets 30 and
							// slot 1 gets 50, while 10 is left out; a threshold of exactly 20
							// would be kept because of >=.
							if(_lines.expCondition >= Linker.Get<ExpControlCenter>().ExpValue)
							{
								if(PlayerPrefs.GetString("Round_"+roundCount.ToString()+"_"+StageNumberSave.ToString()+"_" + _lines.expCondition.ToString()) != "false")
								{
										if(!LinesBox.ContainsKey(i))
										{
											LinesBox.Add(i ,_lines.line);
											ExpconditionBox.Add(i , _lines.expCondition);
											IconBox.Add(i , _lines.characterIconName);

											listLong += 1;
											
											i++;
										}
								}
							}
						}
					}
				}
			}
			//期待値を共有して何度も起動しないようにする
			else
			{
				if(data.boardLines !=null )
				{
					foreach (BoardLines _lines in data.boardLines)
					{
						if(_lines.stageNumber == _level && _lines.RoundCount == roundCount)
						{
							// Here the last shown threshold stands in for the current experience.
							if(_lines.expCondition >= TemporarySaveEXPData)
							{
								if(PlayerPrefs.GetString("Round_"+roundCount.ToString()+"_"+StageNumberSave.ToString()+"_"+_lines.expCondition.ToString()) != "false")
								{
									if(!LinesBox.ContainsKey(i))
									{
										LinesBox.Add(i ,_lines.line);
										ExpconditionBox.Add(i , _lines.expCondition);
										IconBox.Add(i,_lines.characterIconName);

										listLong += 1;
										
										i++;
									}
								}
							}
						}
					}
				}
			}
			yield return null;
		}
		
		public void BoardStoryOn()
		{	
			Lines.text = TextSet();

			characterIcon.spriteName = IconBox[storyNumber];
			
			// Swapping the finish handler makes the fade-in's end enable the collider instead of
			// hiding the board.
			EventDelegate.Remove(BoardAlpha.onFinished, BoardStorySetFalse);
			
			EventDelegate.Add(BoardAlpha.onFinished,BoardStoryColliderSetUp);
			
			BoardAlpha.gameObject.SetActive(true);
			
			BoardAlpha.from = 0;
			
			BoardAlpha.to = 1;
			
			BoardAlpha.ResetToBeginning();
			
			BoardAlpha.PlayForward();
		}
		
		public void BoardStoryOff()
		{	
			// A call while BoardAlpha is still enabled does nothing: no fade-out, no flag and no
			// handler swap.
			if(BoardAlpha.enabled)
			{
				return;
			}
			
			if(!Linker.Get<HomeScreen>().toucher.enabled)
			{
				Linker.Get<HomeScreen>().toucher.enabled = true;
			}
			
			ExpconditionSave = _ExpBox;
			
			BoardAlpha.from = 1;
			
			BoardAlpha.to = 0;
			
			BoardAlpha.ResetToBeginning();
			
			BoardAlpha.PlayForward();
			
			// The "false" value makes LevelCheck skip this line for this round and stage from now
			// on.
			PlayerPrefs.SetString("Round_"+roundCount.ToString()+"_"+StageNumberSave.ToString()+"_" + ExpconditionSave.ToString() ,"false");
			
			// When the fade-out finishes, the collider is disabled and the board is deactivated
			// instead.
			EventDelegate.Remove(BoardAlpha.onFinished, BoardStoryColliderSetUp);
			
			EventDelegate.Add(BoardAlpha.onFinished,BoardStorySetFalse);
		}
		
		
		public void BoardStoryColliderSetUp()
		{
			BoardAlpha.collider.enabled = true;
		}
		
		
		public void BoardStorySetFalse()
		{
			BoardAlpha.collider.enabled = false;
			BoardAlpha.gameObject.SetActive(false);
		}

		/// <summary>
		/// Throws KeyNotFoundException once the slot has been removed; BoardStoryOn calls it before
		/// that removal happens.
		/// </summary>
		public string TextSet()
		{
			return LinesBox[storyNumber];
		}

		public void SetRoundCount()
		{
			// Maps the stored count onto rounds 1 to 3: 0 gives 1, 2 gives 3, 3 gives 1 and 5
			// gives 3.
			roundCount = PlayerPrefs.GetInt("RoundCount")%3 + 1;
		}

		void OnDisable()
		{
			
		}
	}
}
