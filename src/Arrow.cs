/*
 * Disables the object's renderer in Awake, so it stays in the scene but is not drawn.
 */
using UnityEngine;

public class Arrow : MonoBehaviour
{
    void Awake()
    {
        GetComponent<Renderer>().enabled = false;
    }
}
