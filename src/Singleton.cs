/*
 * Keeps the first component of type T as the static instance across scene loads, and any later
 * copy destroys its whole GameObject in Awake.
 */
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Singleton forms a Unity GameObject, especially contiuation to the level scenes.
/// </summary>
public class Singleton<T> : MonoBehaviour
{
    public static T instance;

    private void Awake()
    {
        if (instance != null)
        {
            Destroy(this.gameObject);
            return;
        }

        instance = GetComponent<T>();
        DontDestroyOnLoad(gameObject);
    }
}
