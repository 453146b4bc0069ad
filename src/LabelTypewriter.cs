/*
 * Types out a label's text. Start takes the text, blanks the label and runs a coroutine that adds
 * one character per intervalPerChar, playing a return sound on a newline and a type sound
 * otherwise. At the end it raises onFinish and stops, or, with loop set, waits intervalLoop and
 * types again.
 */
using System;
using UnityEngine;
using System.Collections;

public class LabelTypewriter : MonoBehaviour
{
    public UILabel label;
    string fullText;
    public bool loop;
    public float intervalPerChar = 0.2f;
    public float intervalLoop = 1;
    public GameObject typeSoundPrefab;
    public GameObject returnSoundPrefab;

    /// <summary>
    /// The empty default handler lets onFinish be raised without a null check.
    /// </summary>
    public event EventHandler<EventArgs> onFinish = (a, b) =>
    {

    };

    void Start()
    {
        fullText = label.text;
        label.text = string.Empty;
        StartCoroutine("TypewriterEffect");
    }

    IEnumerator TypewriterEffect()
    {
        while (true)
        {
            if (label.text == fullText)
            {
                if (!loop)
                {
                    onFinish(this, EventArgs.Empty);
                    break;
                }
                else
                {
                    yield return new WaitForSeconds(intervalLoop);
                    label.text = string.Empty;
                }
            }
            else
            {
                yield return new WaitForSeconds(intervalPerChar);
            }
            // With text "ab", "" becomes "a" and then "ab". After a loop restart the first
            // character appears without the per-character wait.
            label.text = fullText.Substring(0, label.text.Length + 1);
            if (label.text.Length > 0 && label.text[label.text.Length - 1] == '\n')
            {
                if (returnSoundPrefab) Instantiate(returnSoundPrefab);
            }
            else
            {
                if (typeSoundPrefab) Instantiate(typeSoundPrefab);
            }
        }
    }
}
