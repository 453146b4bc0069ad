using UnityEngine;

/// <summary>
/// The field of the home screen: the area enemies move in, where they come from, and the dish table.
/// </summary>
public class HomeField : MonoBehaviour
{
    public Area movableArea;

    /// <summary>
    /// Areas outside the movable area, where new enemies appear before walking in.
    /// </summary>
    public Area[] enemySpawnAreas;

    public DishTable dishTable;

    public Vector3 SelectEnemySpawnPoint()
    {
        return new Lottery().ChooseOne(enemySpawnAreas).GetRandomPoint();
    }
}
