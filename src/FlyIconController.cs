/*
 * Gives an icon a random starting z-rotation of 0 to 179 degrees. Then, while isRotate is set, it
 * turns 10 to 19 degrees every frame about its local x-axis.
 */
using DG.Tweening;
using UnityEngine;
using UnityEngine.UI;

public class FlyIconController : MonoBehaviour
{
    public bool isRotate = true;

    // Use this for initialization
    void Start()
    {
        if (isRotate)
        {
            int angle = UnityEngine.Random.Range(0, 180);
            transform.rotation = Quaternion.Euler(0, 0, angle);
        }
    }

    // Update is called once per frame
    void Update()
    {
        if (isRotate)
        {
            int angle = UnityEngine.Random.Range(10, 20);
            transform.Rotate(Vector3.left, angle);
        }
    }
}
