/*
 * Runs short UI animations as coroutines on the persistent singleton: a text pops larger and
 * shrinks back, a panel fades in, holds and fades out, or just fades in after a delay. The public
 * methods start the coroutines, so callers need no MonoBehaviour of their own. Panel fades use
 * unscaled time and so still run while the game is paused.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class UIEffectStack : Singleton<UIEffectStack>
{
    #region Text Effect

    /// <summary>
    /// Uses the default growth of 5 points and speed of 1.
    /// </summary>
    public void TextShrinkEffect(Text target)
    {
        StartCoroutine(TextShrink(target));
    }

    /// <summary>
    /// The text used shrink effect in result menu.
    /// </summary>
    IEnumerator TextShrink(Text target, int extra = 5, float shrinkSpeed = 1f)
    {
        int oldFontSize = target.fontSize;
        // With a 20-point font the text jumps to 25 and then shrinks back.
        int newFontSize = oldFontSize + extra;
        target.fontSize = newFontSize;

        while (target.fontSize != oldFontSize)
        {
            //Actually it changes to integer whether i use the float.
            target.fontSize = (int)Mathf.MoveTowards(target.fontSize, oldFontSize, Time.deltaTime * shrinkSpeed);
            yield return null;
        }
    }

    #endregion //Text Effect

    #region Panel Effect

    /// <summary>
    /// time becomes the hold duration; fadeSpeed stays at 2.
    /// </summary>
    public void PanelFadeEffect(CanvasGroup panel, float time)
    {
        StartCoroutine(PanelFade(panel, time));
    }

    public void PanelFadeInEffect(CanvasGroup panel, float fadeSpeed = 1f, float delay = 0.25f)
    {
        StartCoroutine(PanelFadeIn(panel, fadeSpeed, delay));
    }

    /// <summary>
    /// At fadeSpeed 2 each fade takes 0.5 seconds, so the default run is 0.5 s in, 3 s held, 0.5 s
    /// out, and the panel ends invisible.
    /// </summary>
    IEnumerator PanelFade(CanvasGroup group, float endurance = 3f, float fadeSpeed = 2f)
    {
        group.alpha = 0f;

        while (group.alpha < 1f)
        {
            group.alpha = Mathf.MoveTowards(group.alpha, 1f, Time.unscaledDeltaTime * fadeSpeed);
            yield return null;
        }

        yield return new WaitForSecondsRealtime(endurance);

        while (group.alpha > 0f)
        {
            group.alpha = Mathf.MoveTowards(group.alpha, 0f, Time.unscaledDeltaTime * fadeSpeed);
            yield return null;
        }
    }

    IEnumerator PanelFadeIn(CanvasGroup group, float fadeSpeed = 1f, float delay = 0.25f)
    {
        group.alpha = 0f;
        // The panel is hidden first, so it stays invisible during the delay; at speed 1 the fade
        // then takes one second.
        yield return new WaitForSecondsRealtime(delay);

        while (group.alpha < 1f)
        {
            group.alpha = Mathf.MoveTowards(group.alpha, 1f, Time.unscaledDeltaTime * fadeSpeed);
            yield return null;
        }
    }

    #endregion //Panel Effect
}
