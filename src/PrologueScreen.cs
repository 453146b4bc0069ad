using System;
using UnityEngine;

/// <summary>
/// The prologue; a click on it finishes it.
/// </summary>
public class PrologueScreen : MonoBehaviour
{
    public event Action onFinish = () => {};

    void OnClick()
    {
        onFinish();
    }
}
