/*
 * Creates, tracks and removes enemies on the home field. Every spawn path goes through
 * GenerateEnemy: restoring saved caches, the offline catch-up, the timed loop, the boost and
 * single adds. GenerateEnemy picks a prefab, registers the enemy in enemies and in the Enemies
 * cache store, and subscribes to its kill and message events. Metadata is chosen by weighted
 * random after stage and level filters. Initialize must run before the other methods, because it
 * fills the models, metadata and default prefab they read.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System;

public class EnemyManager : MonoBehaviour
{
	public List<Enemy> enemies = new List<Enemy>();

	public event System.Action<Enemy> didSpawnEnemy = delegate{};
	public event System.Action<Enemy> didKillEnemy = delegate{};
	public event System.EventHandler<EnemyEnteringArgs> onEnemyEntering = delegate {};
	public event System.EventHandler<EnemyExitingArgs> onEnemyExiting = delegate {};

	private HomeFieldManager _homeFieldManager;

	private HeroModel _heroModel;
	
	private FieldWaveModel _waveModel;

	private Enemies _enemies;
	
	private EnemyMetadata[] _enemyMetadatas;
	
	private readonly string DEFAULT_PREFAB_NAME = "Enemy Default";
	/// <summary>
	/// The "Character Prefabs/Enemy Prefabs" resource folder.
	/// </summary>
	private readonly string PREFAB_DIR = "Character Prefabs/Enemy Prefabs";
	
	private GameObject _defaultPrefab;
	private float _spawnInterval = Constants.Enemy.spawnInterval;
    private int rarityCheck;

    private bool onceProduction;


	// Methods
	public void Initialize()
	{
		_homeFieldManager = Linker.Get<HomeFieldManager>();
		_heroModel = Models.Get<HeroModel>();
		_waveModel = Models.Get<FieldWaveModel>();
		_enemyMetadatas = Metadatas.GetMetadatas<EnemyMetadata>().ToArray();
		_enemies = Linker.Get<Enemies>();
		
		_defaultPrefab = Resources.Load<GameObject>(PREFAB_DIR + "/" + DEFAULT_PREFAB_NAME);

        onceProduction = true;
	}

	void OnApplicationPause(bool pause)
	{
		if(pause) {
		} else {
			TutorialModel tutorialModel = Models.Get<TutorialModel>();
			if(tutorialModel != null && !tutorialModel.IsInTutorial) {
				// On resume, enemies are added for the time spent away, except during the tutorial
				// or when there is no tutorial model.
				AddEnemyByLeaveTime();
			}
		}
	}

	public void LoadEnemy()
	{
		FieldEnemyCache[] enemyCaches = _enemies.ReadEnemyCaches().ToArray();
		
		if(enemyCaches.Length == 0)
			return;
		
		FieldEnemyCache cache;
		for(int i = 0; i < enemyCaches.Length; i++)
		{
			cache = enemyCaches[i];
			
			// First throws if a cache names an id that has no metadata. Restored enemies keep
			// their saved position and walk in place instead of entering.
			EnemyMetadata metadata = _enemyMetadatas.First(meta => meta.id == cache.metadataId);
			Enemy enemy = GenerateEnemy(metadata, cache);
			
			enemy.Walk();
		}
	}

	/// <summary>
	/// 放置された時間とマップの空き状況に応じた数の敵を生成します
	/// </summary>
	public void AddEnemyByLeaveTime()
	{
		var span = DateTime.UtcNow - _waveModel.logoutFieldTime;
		// One enemy is added per full spawn interval away: 95 seconds with a 30-second interval
		// gives floor(3.17) = 3.
		int enemyCount = (int)Math.Floor(span.TotalSeconds / intervalSpawnEnemy);

        if (UnityEngine.Debug.isDebugBuild) {
            Debug.Log("logout=" + _waveModel.logoutFieldTime + " span=" + span + " enemyCount=" + enemyCount);
        }

		// Returning here leaves logoutFieldTime untouched, so short absences add up until a full
		// interval has passed.
		if (enemyCount <= 0) {
			return;
        }
        for (; enemyCount > 0; enemyCount--) {
			if(enemies.Count >= Constants.Enemy.maxPerWave) {
				break;
            }
			EnemyMetadata metadata = RandomSelectEnemyMetadata();
			Enemy enemy = GenerateEnemy(metadata);
			
			enemy.Walk();
		}
        // The time is reset even when the wave cap ended the loop early, so the surplus is not
        // carried over.
        _waveModel.logoutFieldTime = System.DateTime.UtcNow;
	}

	
	/// <summary>
	/// 時間経過で、敵が増えます
	/// </summary>
	public void StartAddEnemyByTime()
	{
		// Stopping first keeps only one spawn loop running.
		StopCoroutine("AddEnemyByTime");
		StartCoroutine("AddEnemyByTime");
	}
	
	private IEnumerator AddEnemyByTime()
	{
		for(;;) {
			yield return new WaitForSeconds(intervalSpawnEnemy);

			// A full field skips this tick but keeps the loop alive.
			if (enemies.Count >= Constants.Enemy.maxPerWave)
				continue;

			EnemyMetadata metadata = null;

			int _levelBox = 0;
			_levelBox = PlayerPrefs.GetInt ("StageNumber");
			// From stage 2 onward, the first tick of each new stage may bring that stage's
			// designated metadata.
			if (_levelBox >= 2) {
				metadata = FirstCharacterLock();

			}
			if(metadata == null)
			{
				metadata = RandomSelectEnemyMetadata();
				
			}
			
			Enemy enemy = GenerateEnemy(metadata);
			
			enemy.Enter();
		}
	}

	/// <summary>
	/// ゲートブーストによる爆発した時の処理
	/// </summary>
	public void BoostEnemy()
	{
		// チュートリアルの場合
		if(Models.Get<TutorialModel>().IsInTutorial) {
			TutorialBoostEnemy();
			return;
		}

		// Enemies removed here bypass willKilled, so didKillEnemy is not raised; only their caches
		// are dropped before the objects are destroyed.
		for(int i = enemies.Count - 1; i >= 0; i--) {
			Enemy enemy = enemies[i];
			PrepareKill(enemy);
			Destroy(enemy.gameObject);
		}		
		enemies.Clear();

		for(int i = 0; Constants.Enemy.maxPerWave > i; i++) {
			EnemyMetadata metadata = null;
			// The final slots of the wave are limited to rarity at or above the assurance value
			// and type 1.
			if(i >= Constants.Enemy.maxPerWave - Constants.Enemy.boostEnemyRarityAndOverAssuranceCount) {
                metadata = RandomSelectEnemyMetadata(meta => meta.rarity >= Constants.Enemy.boostEnemyRarityAndOverAssurance && meta.GrilType == 1);
			} else {
            metadata = RandomSelectEnemyMetadata();
			}
            Enemy enemy = GenerateEnemy(metadata);
            enemy.Enter();
		}
	}
	
	private void TutorialBoostEnemy() {
		string enemyId = "Enemy Student";
	
        // The tutorial wave is every metadata with the student id, followed by nine random picks
        // limited to order below 3.
        var enemyMetadataList = _enemyMetadatas.Where (meta => meta.id == enemyId).ToList ();
        // 9人
        for (int i = 0; i < 9; i++) {
            EnemyMetadata enemyMetadata = RandomSelectEnemyMetadata (enemyMeta => enemyMeta.order < 3);
            enemyMetadataList.Add (enemyMetadata);
        }

        foreach (var enemyMetadata in enemyMetadataList) {
            Enemy enemy = GenerateEnemy (enemyMetadata);
            enemy.Enter ();
        }
	}

	/// <summary>
	/// ガチャ景品だしたときの敵追加
	/// </summary>
	/// <param name="metadata">Metadata.</param>
	public Enemy AddEnemy(EnemyMetadata metadata)
	{
		EnemyMetadata metadataBox = null;
		
		int _levelNumber = 0;
		_levelNumber = _heroModel.level;
		// This gate reads the hero level, while FirstCharacterLock itself keys on the saved stage
		// number.
		if (_levelNumber >= 2) {
			metadataBox = FirstCharacterLock();
		}
		
		if (metadataBox == null) {
			metadataBox = metadata;
		}

        Enemy enemy = GenerateEnemy(metadataBox);
        enemy.Enter();
        return enemy;
	}
	
	public EnemyMetadata FirstCharacterLock()
	{
		
		EnemyMetadata objectMeta = null;
		
		int _levelGetBox = 0;
		_levelGetBox = PlayerPrefs.GetInt ("StageNumber");
		// Each stage yields its designated metadata only once, because the Stage<n> flag is set
		// before the search. For example, stage 3 stores Stage3, and later calls return null even
		// when no metadata matched.
		if (PlayerPrefs.GetString ("Stage" + _levelGetBox) != "true") {
			PlayerPrefs.SetString("Stage" + _levelGetBox , "true");
			foreach(EnemyMetadata item in _enemyMetadatas) {
				if (item.stageNumber == _levelGetBox) {
					objectMeta = item;
					break;
				}
				else {
				objectMeta = null;
				}
			}
			return objectMeta;
		}

		return null;
	}
	
	private EnemyMetadata RandomSelectEnemyMetadata(Predicate<EnemyMetadata> validCondition = null)
	{
		if(validCondition == null)
			validCondition = metadata => true;

		int _stageNumber = 0;
		int _levelNumber = 0;
		_stageNumber = PlayerPrefs.GetInt ("StageNumber");
		_levelNumber = Models.Get<HeroModel>().level;
		EnemyMetadata[] validMetadatas = _enemyMetadatas
			.Where(metadata => {
                // At hero level 1, only the first-year name passes.
                if (_levelNumber == 1) {
                    return metadata.griName_moji == "女子生徒(1年生)";
                }
                return metadata;
            })
			.Where(metadata => metadata.grilName_English != "lisa")
			.Where(metadata => {
				// GrilType 1 passes at any stage. Other types are limited by stage: up to stage 3
				// the first-year name passes, up to stage 6 the second-year name, and after that
				// only the third-year name.
				if (metadata.GrilType == 1) {
					return metadata;
				}
				if (_stageNumber <= 3) { //３ステージで女子生徒１年生が出現
					return metadata.griName_moji == "女子生徒(1年生)";
				}
				if (_stageNumber <= 6) { //６ステージで女子生徒２年生が出現
					return metadata.griName_moji == "女子生徒(2年生)";
				}
				return metadata.griName_moji == "女子生徒(3年生)"; //残りは女子生徒3年生のみ

			})
			.Where(metadata => validCondition(metadata))
			.ToArray();

		// 設定した出現率から敵を選択
		float totalSpawnRate = validMetadatas.Select(m => m.spawnRate).Sum();
		// Weighted pick: rates 1 and 3 give a total of 4. A draw of 2.5 passes the first entry (1
		// < 2.5) and returns the second (4 ≥ 2.5). If filtering leaves nothing, the loop is empty
		// and null is returned.
		float random = UnityEngine.Random.Range(0.0f, totalSpawnRate);

		float rateCounter = 0.0f;
		foreach(EnemyMetadata metadata in validMetadatas)
		{
			rateCounter += metadata.spawnRate;
			if(rateCounter >= random) return metadata;
		}

		return null;		
	}
	
	private Enemy GenerateEnemy(EnemyMetadata metadata, FieldEnemyCache cache = null)
	{
		GameObject prefab = null;
		if(metadata == null) {
			// A null metadata falls back to the Potechi asset.
			metadata = Resources.Load("Metadatas/Enemy Metadatas/" + "Potechi") as EnemyMetadata;
        } // 仮対応
		if(string.IsNullOrEmpty(metadata.prefab)) {
			prefab = _defaultPrefab;
		} else 	{
			prefab = Resources.Load<GameObject>(PREFAB_DIR + "/" + metadata.prefab);
		}
		
		GameObject enemyObj = Instantiate(prefab) as GameObject;
		enemyObj.transform.parent = _homeFieldManager.field.movableArea.transform;
		
		Enemy enemy = enemyObj.GetComponent<Enemy>();
		enemy.metadata = metadata;
		enemy.movableArea = _homeFieldManager.field.movableArea;
		enemy.willKilled += OnKillEnemy;
		enemy.onMessaging += OnEnemyMessaging;
		enemies.Add(enemy);
		
		// A restored cache keeps its saved position and scale. A new cache is registered with
		// Enemies and given a field spawn point.
		if(cache != null) {
			enemy.cache = cache;
		} else {
			enemy.cache = new FieldEnemyCache();
			enemy.cache.metadataId = metadata.id;
			enemy.transform.localPosition = Vector3.zero;
			enemy.cache.position = _homeFieldManager.field.SelectEnemySpawnPoint();
			_enemies.AddEnemyCache(enemy);
		}
		
		enemyObj.transform.localScale = enemy.cache.localScale;
		enemy.transform.position = enemy.cache.position;
		
		if(didSpawnEnemy != null)
		{
			didSpawnEnemy(enemy);
		}
		
		return enemy;
	}
	
	private void OnEnemyMessaging(object sender, Enemy.MessageArgs args)
	{
		Enemy enemy = sender as Enemy;
		
		// Only entering and exiting are relayed; other messages are ignored here.
		if(args.message == "entering")
		{
			onEnemyEntering(this, new EnemyEnteringArgs(enemy));
		}
		else if(args.message == "exiting")
		{
			onEnemyExiting(this, new EnemyExitingArgs(enemy));
		}
    }

    void OnKillEnemy(object sender, System.EventArgs args)
    {
        Enemy enemy = (Enemy)sender;
        PrepareKill(enemy);
        // This runs from Enemy.Damage; the Erase state removes the object itself later.
        enemies.Remove(enemy);

        if (didKillEnemy != null)
        {
            didKillEnemy(enemy);
        }
    }

    private void PrepareKill(Enemy enemy)
    {
        _enemies.RemoveEnemyCache(enemy);
    }

    public Enemy AddEnemyByRandom()
    {
        return AddEnemy(RandomSelectEnemyMetadata());
    }
	
	public float intervalSpawnEnemy
	{
		get
		{
			return _spawnInterval;
		}
		set
		{
            _spawnInterval = value;
			// Restarting applies the new interval at once, and starts the loop if it was not
			// running.
			StartAddEnemyByTime();
		}
	}
	
	public class EnemyEnteringArgs : System.EventArgs
	{
		public Enemy enemy;
		
		public EnemyEnteringArgs(Enemy enemy)
		{
			this.enemy = enemy;
		}
	}
	
	public class EnemyExitingArgs : System.EventArgs
	{
		public Enemy enemy;
		
		public EnemyExitingArgs(Enemy enemy)
		{
			this.enemy = enemy;
		}
	}
}
