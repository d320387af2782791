/*
 * MonoBehaviour singleton. Instance is the T found among the live objects, or, when none exists, a
 * new GameObject named after T holding one, kept across scene loads. Startup is the start hook
 * that MainEntry calls on the managers.
 */
using UnityEngine;

public class SingletonForMono<T> : MonoBehaviour where T : SingletonForMono<T>
{
    private static T mInstance;

    public static T Instance
    {
        get
        {
            if (mInstance == null)
            {
                mInstance = Object.FindObjectOfType<T>();
                if (mInstance == null)
                {
                    GameObject go = new GameObject(typeof(T).Name);
                    GameObject.DontDestroyOnLoad(go);
                    mInstance = go.AddComponent<T>();
                }
            }
            return mInstance;
        }
    }

    public virtual void Startup()
    {
    }
}
