using System.Linq;
using UnityEngine;

/// <summary>
/// The dish holders below it.
/// </summary>
public class DishTable : MonoBehaviour
{
    public DishHolder[] dishHolders
    {
        get
        {
            return GetComponentsInChildren<DishHolder>();
        }
    }

    /// <summary>
    /// A random holder without a dish; null when every holder has one.
    /// </summary>
    public DishHolder SelectEmptyDishHolder()
    {
        return new Lottery().ChooseOne(dishHolders.Where(holder => holder.dish == null).ToArray());
    }
}
