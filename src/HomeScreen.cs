using System.Collections;
using UnityEngine;

/// <summary>
/// The "Home" screen. Entering it sets the field going: the enemies come back from the save (on
/// the first entry) and junk starts being thrown.
/// </summary>
public class HomeScreen : MonoBehaviour, IState
{
    /// <summary>
    /// True while a Home dialog is being made; the level-up waits for it.
    /// </summary>
    public static bool dialogCreate;

    public LaurelButton toucher;

    public AutoFieldItemShooter autoFieldItemShooter;

    /// <summary>
    /// Seconds between two thrown junk items.
    /// </summary>
    public float itemShootInterval = 30f;

    private bool _fieldStarted;

    public void OnEnter(Hashtable parameters)
    {
        if (!_fieldStarted)
        {
            _fieldStarted = true;
            var enemyManager = Linker.Get<EnemyManager>();
            enemyManager.Initialize();
            enemyManager.LoadEnemy();
            enemyManager.didKillEnemy += OnKillEnemy;
        }

        autoFieldItemShooter.interval = itemShootInterval;
        autoFieldItemShooter.AutoShootStart();
    }

    public void OnExit()
    {
    }

    /// <summary>
    /// A defeated enemy counts for the collection and the side stories; one met for the first
    /// time is discovered and the discover dialog opens.
    /// </summary>
    private void OnKillEnemy(Enemy enemy)
    {
        var enemies = Linker.Get<Enemies>();
        if (enemies.IsNew(enemy.metadata))
        {
            enemies.Discover(enemy.metadata);
            DebuSNSButtonModifier.currentMetadata = enemy.metadata;
            Linker.Get<AppDialogs>().root.Show<DiscoverNewEnemyDialog>("Discover New Enemy Dialog");
        }
        enemies.AddDefeatCount(enemy.metadata);
        Models.Get<HeroModel>().totalKillEnemyCount++;

        var expValueInput = enemy.sprite.GetComponent<ExpValueInput>();
        expValueInput.CheckUnlockCount(expValueInput.SetMetaData());
    }

    /// <summary>
    /// Home's touch stays off through the level-up until the board story is closed.
    /// </summary>
    public void Levelup()
    {
        toucher.enabled = false;
    }
}
