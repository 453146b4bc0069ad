using System.Linq;
using UnityEngine;

/// <summary>
/// The menu bar at the bottom of the screen.
/// </summary>
public class ScreenMenu : MonoBehaviour
{
    /// <summary>
    /// The screens that show the menu.
    /// </summary>
    public string[] menuScreens = { "Home", "Collection", "Collection Detail" };

    public void Show()
    {
        gameObject.SetActive(true);
    }

    public void Hide()
    {
        gameObject.SetActive(false);
    }

    /// <summary>
    /// Shows the menu on the screens that have it and hides it on the others.
    /// </summary>
    public void UpdateMenu()
    {
        var screen = Linker.Get<ScreenRoot>().stateManager.currentStateName;
        gameObject.SetActive(menuScreens.Contains(screen));
    }
}
