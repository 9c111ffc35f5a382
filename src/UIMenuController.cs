/*
 * Applies one font to every Text under the menu at start-up, and tags the menu with a MenuType.
 */
using UnityEngine;
using UnityEngine.UI;

public class UIMenuController : MonoBehaviour
{
    public MenuType type;
    public Font font;

    private void Start()
    {
        ChangeMenuFont(transform);
    }

    /// <summary>
    /// Depth-first walk over all descendants; the Text on the root object itself, if any, is not
    /// changed.
    /// </summary>
    private void ChangeMenuFont(Transform target)
    {
        int transformCounts = target.childCount;

        if (transformCounts == 0) { return; }

        for (int i = 0; i < transformCounts; i++)
        {
            Transform child = target.GetChild(i);
            Text text = child.GetComponent<Text>();

            if(text)
            {
                text.font = font;
            }

            ChangeMenuFont(child);
        }
    }
}
