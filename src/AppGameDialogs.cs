/*
 * Exposes a DialogRoot through a public field for other components to reach.
 */
using UnityEngine;

public class AppGameDialogs : MonoBehaviour {

    public DialogRoot root;

}
