using System.Collections;
using UnityEngine;

public class SceneFader : Singleton<SceneFader>
{
    // Utilities ::
    bool fadeMode = false;

    [Header("Fade Settings")]
    public CanvasGroup fadePanel;
    public float fadeSpeed = 2f;
    public float waitTime = 0.5f;

    public bool IsFadeMode()
    {
        return fadeMode;
    }

    /// <summary>
    /// Fades the screen to black, or back when it is black.
    /// </summary>
    public void PlayFadeEffect()
    {
        StartCoroutine(Fade(fadePanel.alpha < 1f ? 1f : 0f));
    }

    /// <summary>
    /// Unscaled time, so a fade also runs while the game is paused.
    /// </summary>
    IEnumerator Fade(float target)
    {
        fadeMode = true;

        while (fadePanel.alpha != target)
        {
            fadePanel.alpha = Mathf.MoveTowards(fadePanel.alpha, target, Time.unscaledDeltaTime * fadeSpeed);
            yield return null;
        }

        fadeMode = false;
    }
}
