/*
 * Plays a Story line by line, showing a background, three character slots, a speaker name, text
 * and a voice. Play resets the pictures and starts two loaders side by side. One loads the SE
 * asset bundle. The other waits one second, loads the story's bundle and then runs _Play. For each
 * line, _Play swaps the voice, an optional illustration, the background (with a fade) and the
 * character textures. It hands the text to wordManager, then waits for clicks or, in auto mode,
 * for text and voice to finish. After the last line it unloads the bundles that loaded and starts
 * the fadeOut tween. OnFadeOutFinished raises Finished.
 */
using UnityEngine;
using System;
using System.Collections;
using System.Collections.Generic;
using System.IO;

namespace Story
{
	public class StoryPlayer : MonoBehaviour
	{
		// ストーリーテクスチャのパス
		private const string TEXTURE_PATH = "Story/Texture";
		// ある人ファイル名
		private const string ARUHITO_FILE_NAME = "char_000";
		// ある人キャラ名
		private const string ARUHITO_CHAR_NAME = "ある人";
		// デブちゃんのキャラ名
		private const string DEBU_CHAR_NAME = "意識の高いデブ";
		
		// 音声のパス
		private const string VOICE_PATH = "Audio/Voice/main_0";
		// ストーリーテクスチャのパス(末尾スラッシュ付き)
		private const string STORYTEXTURE_PATH ="Story/Texture/";

		// 背景画像のままの状態で渡されるレクトたち
		[SerializeField] UITexture background;
		/// <summary>
		/// The slots are indexed in imageNames and LoadTexture as 1 left, 2 center and 3 right;
		/// index 0 is the background.
		/// </summary>
		[SerializeField] UITexture leftChar;
		[SerializeField] UITexture centerChar;
		[SerializeField] UITexture rightChar;
		[SerializeField] UILabel Name;
		[SerializeField] UILabel text;
		[SerializeField] TweenAlpha fadeOut;
		
		//文字列演出
		[SerializeField] StoryWordManager wordManager;
		[SerializeField] StoryEffect effect;
		//ストーリー内でのフェードイン、フェードアウト
		[SerializeField] TweenAlpha fadeIn_Story;
		[SerializeField] TweenAlpha fadeOut_Story;
		//文字演出
		[SerializeField] bool showWordUnits = default(bool);
		[SerializeField] float showWordWaitTime = 0.09f;

		//クリックしたかどうかのフラグ
		private bool click = false;
		/// <summary>
		/// Set by the effect's Finished event and polled by EffectWait.
		/// </summary>
		private bool effectFinished = false;
		/// <summary>
		/// When true, _Play waits on WaitPlay instead of clicks, and OnClick ignores input.
		/// </summary>
		private bool ClickAuto = false;
		/// <summary>
		/// Caches wordManager.IsAllVisible for the polling loops in WaitPlay.
		/// </summary>
		private bool nextWord = false;
		//アクション演出のフラグ
		private bool actionStart;
		//背景パネルを変更するかどうかのフラグ
		private bool bgChange;
		//JKなエフェクトを表示するかどうかのフラグ
		private bool grilEffect;
		//新しいストーリーテクスチャを表示するかを決めるフラグ
		private bool storyTextureOn;
		//	streamingAssets直下のテクスチャのパス
		
		private string[] imageNames = new string[]{string.Empty, string.Empty, string.Empty, string.Empty};

		//音声
		public GameObject audioObj;
		
		//演出用のTween
		public TweenPosition centerMoveControl;//センター
		/// <summary>
		/// Tweens left unassigned are created on the character object the first time SetCharTween
		/// needs them.
		/// </summary>
		public TweenPosition leftMoveControl;//左
		public TweenPosition rightMoveControl;//右

		//JKエフェクトのゲームオブジェクト(複製して使用する)
		private GameObject CenterGrilEffectObj;

		//ストーリー再生完了の通知
		public event EventHandler Finished;
		public UISlider debugBar;
		
		public UITexture storyTexture;

		/// <summary>
		/// Each bundle is assigned only while its field is null, so a bundle held from an earlier
		/// play is kept; _Play unloads them at the end.
		/// </summary>
		public AssetBundle bundle;
		public AssetBundle SEBundle;
		/// <summary>
		/// Each flag records whether the last load of that bundle succeeded; GetVoice reads a
		/// bundle only when its flag is true, and _Play resets both flags to false.
		/// </summary>
		private bool ClearAssetBundle = false;
		private bool ClearSEBundle = false;
		// touch lock.
		bool touchLock = true;
		
		//エフェクト終了時のイベント登録
		void Awake ()
		{
			// Subscribed in Awake, so the handler is in place before Start or any playback.
			effect.Finished += HandleEffectFinished;
		}
		
		void Start()
		{
			Linker.Get<AdvertisementControl>().HideBanner();
		}
		
		//エフェクト終了
		private void HandleEffectFinished (object sender, EventArgs e)
		{
			effectFinished = true;
		}
		
		//ストーリー再生実行
		public void Play(Story story)
		{
			//フェードアウトしていたら元もどして画像を設定
			fadeOut.GetComponent<UISprite>().color = new Color(0f, 0f, 0f, 0f);
			// Cancels any earlier playback, including pending bundle loads and click waits, before
			// new coroutines start.
			StopAllCoroutines();
			background.mainTexture = null;
			leftChar.mainTexture = null;
			centerChar.mainTexture = null;
			rightChar.mainTexture = null;
			StartCoroutine(AssetBundleLoad());
			// Runs at the same time as the SE loader above; only this coroutine goes on to _Play.
			StartCoroutine(AssetBundleLoad(story));
		}

		private IEnumerator AssetBundleLoad(Story _story = null)
		{
			if(_story == null)
			{
				string _Path = "file://" + Application.persistentDataPath + "/SE.unity.3d";
                WWW www = new WWW(_Path);
                yield return www;
                // On a load error the flag goes false and any bundle already held is left as it
                // is.
                if (!string.IsNullOrEmpty(www.error))
                {
                    ClearSEBundle = false;
                }
                else
                {
                    ClearSEBundle = true;
                    if (SEBundle == null)
                    {
                        SEBundle = www.assetBundle;
                    }
                }
                www.Dispose();
			}
			else
			{
				yield return new WaitForSeconds(1);
	
				string _Path;
				// Story10 and Story11 read Story9's bundle file.
				if(_story._Name == "Story10" || _story._Name == "Story11")
				{
					_Path = "file://" + Application.persistentDataPath + "/Story9.unity.3d";
				}
				else
				{
					_Path = "file://" + Application.persistentDataPath + "/" + _story._Name + ".unity.3d";
				}

				// Story1 loads no bundle; its voices come from Resources, because its number_box
				// is 1 and it takes the VOICE_PATH branch in _Play.
				if(_story._Name == "Story1")
				{
					Debug.Log("this is Story1");
				}
				else
				{
	                WWW www = new WWW(_Path);
	                yield return www;
	                if (!string.IsNullOrEmpty(www.error))
	                {
	                    ClearAssetBundle = false;
	                }
	                else
	                {
	                    ClearAssetBundle = true; 
	                    if (bundle == null)
	                    {
	                        bundle = www.assetBundle;
	                    }
	                }
	                www.Dispose();
				}
                // InitializeTexture only hides the banner again before playback starts.
                InitializeTexture();
				StartCoroutine(_Play(_story));
			}
		}

		private void InitializeTexture()
		{
				Linker.Get<AdvertisementControl>().HideBanner();
		}

		IEnumerator WaitPlay(StoryWordManager word)
		{
			// Finishes once every character is visible and, when a voice object exists, its
			// AudioSource has stopped; a 0.4 second pause follows.
			nextWord = word.IsAllVisible;
			if(audioObj == null)
			{
				while(!nextWord)
				{
						nextWord = word.IsAllVisible;
						yield return null;
				}
			}
			else
			{
				while(audioObj.GetComponent<AudioSource>().isPlaying || !nextWord)
				{
						nextWord = word.IsAllVisible;
						yield return null;
				}
			}
			yield return new WaitForSeconds(0.4f);
		}

		IEnumerator _Play (Story story)
		{
			//about voice
			//story and sideStory play diffrent voice
			int number_box = 0;
			if(!story.isSideStory)
			{
					// Only the last character of the name is parsed: "Story3" gives 3 and
					// "Story10" gives 0; int.Parse throws FormatException if that character is not
					// a digit.
					number_box = int.Parse(story._Name.Substring(story._Name.Length - 1));
			}
			foreach (var line in story.list)
			{
				yield return new WaitForSeconds(0.1f);
				// The previous line's voice object is destroyed, so a voice never carries into the
				// next line.
				DestroyVoice();

				//if there is story texture then set it
				if(line.playerVoice == "main_01_14")
				{
					storyTextureOn = true;
				}
				else
				{
					storyTextureOn = false;
					SetStoryTexture(null);
				}
				if(storyTextureOn)
				{
					SetStoryTexture("illust_uchiwa");
				}
				
				//背景切り替え
				if(line.bgChange == "One")
				{
					bgChange = true;
				}
				if(bgChange)
				{
					bgChange = false;
					FadeOutCheckOut();
					if(CenterGrilEffectObj)
					{
						Destroy(CenterGrilEffectObj);
					}
					yield return StartCoroutine(FadeOutWait());
					LoadTexture(background, line.bg, line.charName,0);
					LoadTexture(centerChar, line.center, line.charName, 2, false ,false, "effect");
					yield return new WaitForSeconds(0.5f);
				}

				//set voice
				string voicePathName;
				// Side stories, main stories whose last digit is above 1, and Story9 to Story11
				// take playerVoice as given. Keys containing "main_01" are read from Resources
				// under main_01_data; all others come from the asset bundles through GetVoice.
				// Remaining stories build a Resources path: VoiceIndex 1 and voice "v" give
				// "Audio/Voice/main_01_data/v".
				if(story.isSideStory || number_box > 1 || story._Name == "Story9" || story._Name == "Story10" || story._Name == "Story11")
				{
					voicePathName = line.playerVoice;
					if(voicePathName.IndexOf("main_01") != -1)
					{
						voicePathName = "Audio/Voice/main_01_data/" + line.playerVoice;
						playVoice(voicePathName);
					}
					else
					{
						playVoice(voicePathName, true);
					}
				}
				else
				{
						voicePathName = VOICE_PATH + story.VoiceIndex.ToString() + "_data/" + line.playerVoice;//VOICE_PATH = "Audio/Voice/main_0"
						playVoice(voicePathName);
				}
				
				// キャラクターの名前を登録
				Name.text = line.charName;
                
				//文章設置
				wordManager.SetText(line.text, showWordUnits, showWordWaitTime);
				
				if(line.grilEffect == "One")
				{
					grilEffect = true;
				}
				else
				{
					grilEffect = false;
				}
				// Lines without the effect drop it; lines with it get a new one from the center
				// LoadTexture call below.
				if(!grilEffect)
				{
					if(CenterGrilEffectObj)
					{
						Destroy(CenterGrilEffectObj);
					}
				}

				//アクション演出
				if(line.jump == "One")
				{
					actionStart = true;
				}
				else
				{
					actionStart = false;
				}
				
				//画像のパスの指定
				LoadTexture(background, line.bg, line.charName,0);
				LoadTexture(leftChar, line.left, line.charName, 1, actionStart,false, "effect");
				LoadTexture(centerChar, line.center, line.charName, 2, actionStart, grilEffect, line.grilEffectType);
				LoadTexture(rightChar, line.right, line.charName, 3, actionStart,false, "effect");
				// Blocks while fadeIn_Story's object is active; FadeEnd deactivates it.
				yield return StartCoroutine(FadeInWait());
				//背景音楽設置
				PlayBGM(line.bgm);
				
				//クリックオートの場合は処理を飛ばす
				if(ClickAuto)
				{
					// Started by name, with wordManager passed as its single argument.
					yield return StartCoroutine("WaitPlay",wordManager);
				}
				else
				{
					//文章出力
					if(showWordWaitTime == 0)
					{
						wordManager.ShowAll();
					}
					yield return StartCoroutine(ClickWait());
					if(showWordUnits)
					{
						if(!wordManager.IsAllVisible)
						{
							wordManager.ShowAll();
							yield return StartCoroutine(ClickWait());
						}
					}
				}
			}

			Destroy(CenterGrilEffectObj);

			//assetBundle release
			if(ClearAssetBundle)
			{
				if(bundle == null)
				{
					ClearAssetBundle = false;
				}
				else
				{
					bundle.Unload(true);
					ClearAssetBundle = false;
				}
			}
			
			if(ClearSEBundle)
			{
				if(SEBundle == null)
				{
					ClearSEBundle = false;
				}
				else
				{
					SEBundle.Unload(true);
					ClearSEBundle = false;
				}
			}
			// Finished is not raised here but from OnFadeOutFinished.
			fadeOut.ResetToBeginning();
			fadeOut.PlayForward();
			
			wordManager.ClearText();
			Name.text = string.Empty;
		}
		
		//演出終了まで処理をとめる
		IEnumerator EffectWait()
		{
			while (!effectFinished)
			{
				yield return null;
			}
		}
		
		//クリックするまで処理をとめる
		IEnumerator ClickWait()
		{
			// Reset on entry so a click made before the wait began does not count.
			click = false;
			while (!click)
			{
				yield return null;
			}
		}
		
		//フェードアウト終了まで処理をとめる
		IEnumerator FadeOutWait()
		{
			while(fadeOut_Story.gameObject.activeSelf)
			{
				yield return null;
			}
			// These were started by reference, so this name-based stop does not end them; the loop
			// exit does.
			StopCoroutine("FadeOutWait");
		}
		//フェードイン終了まで処理をとめる
		IEnumerator FadeInWait()
		{
			while(fadeIn_Story.gameObject.activeSelf)
			{
				yield return null;
			}
			StopCoroutine("FadeInWait");
		}
		
		//　画像のサイズの設定
		private void SetScale(UITexture texture, string imageName)
		{
			// ARUHITO_FILE_NAME images are shown at 0.6 scale; every other image is reset to scale
			// 1.
			if(imageName == ARUHITO_FILE_NAME)
			{
				texture.transform.localScale = new Vector3(0.6f,0.6f,1.0f);
			}
			else
			{
				texture.transform.localScale = Vector3.one;
			}
		}
		
		//画像の色を設定
		private void SetColor(UITexture texture, string charName, int saveIndex)
		{
			// The background (index 0) and slots with no recorded image are left untouched; all
			// other slots are set to white.
			if(saveIndex != 0)
			{
				if(imageNames[saveIndex] != string.Empty)
				{
					if(imageNames[saveIndex] == ARUHITO_FILE_NAME)
					{
						if(charName == ARUHITO_CHAR_NAME)
						{
							texture.color = Color.white;
						}
						else
						{
							texture.color = Color.white;
						}
					}
					else
					{
						if(charName == DEBU_CHAR_NAME)
						{
							texture.color = Color.white;
						}
						else
						{
							texture.color = Color.white;
						}
					}
				}
			}
		}

		//寄宿舎ゲームらしいエフェクトを発生させる
		private void SetGrilEffect(UITexture texture, string effectObjName = "effect")
		{
			Destroy(CenterGrilEffectObj);
			// The effect sits left of and above the slot's origin: a 600 by 440 texture gives
			// plusX 500 - 600 = -100 and plusY 200.
			float plusX = texture.width / 1.2f - texture.width; 
			float plusY = texture.height / 2.2f;
			
			// If the prefab is missing, the method returns with the earlier effect already
			// destroyed.
			UnityEngine.Object obj = Resources.Load("Effects/JK Effect/" + effectObjName);
			if(obj == null)
			{
				return;
			}
			CenterGrilEffectObj = Instantiate(obj) as GameObject;
			CenterGrilEffectObj.transform.parent = texture.transform.parent;
			CenterGrilEffectObj.transform.localScale = Vector3.one * 0.6f;
			CenterGrilEffectObj.transform.localPosition = Vector3.zero;
			// The offset is in the parent's space, so it ignores the texture's own position.
			CenterGrilEffectObj.transform.localPosition = new Vector3(plusX, plusY, 0f);
		}
		
		//画像名からStreamingAssets内のパスを取得
		private string GetStreamingAssetsPath(string imageName)
		{	
			// "bg_x" maps to "bg/bg_x.jpg" and any other name, such as "char_000", to
			// "char/char_000.png"; ChangeExtension replaces any extension already present.
			if(imageName.StartsWith("bg_"))
			{
				return Path.Combine("bg", Path.ChangeExtension(imageName, "jpg"));
			}
			return Path.Combine("char", Path.ChangeExtension(imageName, "png"));
		}

		//指定の場所に画像を設置
		private void LoadTexture(UITexture texture, string imageName, string charName, int saveIndex, bool play = false, bool GrilEffect = false, string effectName = "effect")
		{
			if(!string.IsNullOrEmpty(imageName))
			{
				// "delete" clears the slot and its imageNames entry; a null or empty name loads
				// nothing.
				if(imageName == "delete")
				{
					texture.mainTexture = null;
					texture.Update();
					imageNames[saveIndex] = string.Empty;
				}
				else
				{
					// The widget is sized to the image's pixel dimensions, and imageNames is
					// updated only once the loader returns the texture.
					Linker.Get<TextureStreamingAssetsLoader>().Load(GetStreamingAssetsPath(imageName), false, result =>
					{
						texture.mainTexture = result;
						texture.width = result.width;
						texture.height = result.height;
						texture.Update();
						//このテクスチャ名をstringにコピーする
						imageNames[saveIndex] = imageName;
						if(GrilEffect)
						{
							SetGrilEffect(texture, effectName);
						}
					});
				}
			}
			SetColor(texture, charName, saveIndex);
			if(GrilEffect)
			{
				SetGrilEffect(texture, effectName);
			}
			// The jump flag makes the character bounce through SetCharTween.
			if(play)
			{
				SetCharTween(texture.gameObject);
			}
		}

		//ストーリーテクスチャを設置
		private void SetStoryTexture(string textureName = "illust_uchiwa")
		{
			// A null name clears the illustration; otherwise the loaded texture is placed at (0,
			// 20), made pixel-perfect and then scaled to half size.
			if(textureName == null)
			{
				storyTexture.mainTexture = null;
			}
			else
			{
				Linker.Get<TextureStreamingAssetsLoader>().Load(GetStreamingAssetsPath(textureName), false, result =>
                {
                    {
                        storyTexture.mainTexture = result;
                        storyTexture.gameObject.transform.localPosition = new Vector3(0,20);
                        storyTexture.MakePixelPerfect();
                        storyTexture.gameObject.transform.localScale = new Vector3(0.5f,0.5f,1);
                    }
				});
			}
		}

		//キャラの移動処理
		private void SetCharTween(GameObject texture)
		{
			// The match is on the exact GameObject name; any name other than "centerChar" or
			// "leftChar" uses the right tween.
			if(texture.name == "centerChar")
			{
				if(centerMoveControl == null)
				{
					centerMoveControl = texture.AddComponent<TweenPosition>();
				}
				StartCoroutine("GrilTextureMove" , centerMoveControl);
			}
			else if(texture.name == "leftChar")
			{
				if(leftMoveControl == null)
				{
					leftMoveControl = texture.AddComponent<TweenPosition>();
				}
				StartCoroutine("GrilTextureMove" , leftMoveControl);
			}
			else
			{
				if(rightMoveControl == null)
				{
					rightMoveControl = texture.AddComponent<TweenPosition>();
				}
				StartCoroutine("GrilTextureMove" , rightMoveControl);
			}
		}

		//移動のパターン
		IEnumerator GrilTextureMove(TweenPosition obj)
		{
			// PingPong towards y = -10 over 0.12 seconds, kept enabled for 0.24 seconds (one trip
			// down and back), then disabled; the start point stays at the tween's existing from
			// value.
			float targetY = -10;
			obj.to = new Vector3(0, targetY, 0);
			obj.duration = 0.12f;
			obj.style = UITweener.Style.PingPong;
			
			obj.enabled = true;
			yield return new WaitForSeconds(obj.duration*2);
			obj.enabled = false;
		}

		// 背景音楽の再生
		private void PlayBGM(string name)
		{	
			if(string.IsNullOrEmpty(name))
			{
				return;
			}
			// "bgm_main_pro" goes through playProBgm; every other name goes through playBgm.
			if(name == "bgm_main_pro")
			{
				Linker.Get<AudiosControlCenter>().playProBgm(name);
			}
			else
			{
				Linker.Get<AudiosControlCenter>().playBgm(name);
			}
		}

		//ボイスの破棄
		private void DestroyVoice()
		{
			if (audioObj)
			{
				Destroy(audioObj);
			}
		}

		private void playVoice(string name, bool downLoadStory = false)
		{
			// Voices flagged as downloaded are read from asset bundles in GetVoice; all others are
			// loaded from Resources into a fresh VoicePlayer instance.
			if(downLoadStory)
			{
				if (audioObj)
				{
					Destroy(audioObj);
				}
				if (name != string.Empty)
				{
					StartCoroutine(GetVoice(name));
				}
			}
			else
			{
				if (audioObj)
				{
					Destroy(audioObj);
				}
				if (name != string.Empty)
				{
					UnityEngine.Object voice = Resources.Load("Audio/Voice/VoicePlayer");
					audioObj = Instantiate(voice) as GameObject;
					audioObj.GetComponent<AudioSource>().clip = Resources.Load(name) as AudioClip;
					audioObj.GetComponent<AudioSource>().Play();
				}
			}
		}

		private IEnumerator GetVoice(string voiceName)
		{
			UnityEngine.Object _voice =  Resources.Load("Audio/Voice/VoicePlayer");
			audioObj = Instantiate(_voice) as GameObject;
			AudioClip _voiceBox;
			// Names containing "SEpacks" come from SEBundle and all others from the story bundle,
			// each only when its load flag is true. Without a clip, a warning is logged and the
			// player object stays, silent.
			if(voiceName.IndexOf("SEpacks") != -1)
			{
				if(ClearSEBundle)
				{
					_voiceBox = SEBundle.Load(voiceName) as AudioClip;
				}
				else
				{
					_voiceBox = null;
				}
			}
			else
			{
				if(ClearAssetBundle)
				{
					_voiceBox = bundle.Load(voiceName) as AudioClip;
				}
				else
				{
					_voiceBox = null;
				}
			}
			
			if(_voiceBox == null)
			{
				//音声データが存在しない場合
				Debug.LogWarning("voice is null");
			}
			else
			{
				audioObj.GetComponent<AudioSource>().clip = _voiceBox;
				audioObj.GetComponent<AudioSource>().Play();
			}
			yield return null;
		}
		

		//フェードイン、フェードアウトの再生
		public void FadeOutCheckOut()
		{
			// fadeOut_Story stays active until FadeInCheckOut deactivates it; FadeOutWait polls
			// for exactly that.
			fadeOut_Story.gameObject.SetActive(true);
			fadeOut_Story.ResetToBeginning();
			fadeOut_Story.Play();
		}

		public void FadeInCheckOut()
		{
			fadeIn_Story.gameObject.SetActive(true);
			fadeOut_Story.gameObject.SetActive(false);
			fadeIn_Story.ResetToBeginning();
			fadeIn_Story.Play();
		}

		/// <summary>
		/// Deactivating fadeIn_Story ends FadeInWait.
		/// </summary>
		public void FadeEnd()
    	{
			fadeIn_Story.gameObject.SetActive(false);
    	}
    	//クリックされた場合の処理
		public void OnClick()
		{
			// Clicks are ignored in auto mode; otherwise they release the current ClickWait.
			if(!ClickAuto)
			{
				click = true;
			}
		}
		//FadeOutが終了したときの処理
		public void OnFadeOutFinished()
		{
			if (Finished != null)
			{
				Finished(this, EventArgs.Empty);
			}
		}

		private void OnDisable()
		{
			// Stops a voice still playing when the player is disabled.
			Destroy(audioObj);
		}
	}
}
