/*
 * Adds a Transform extension that finds a descendant at any depth by its exact name, returning
 * null when nothing matches.
 */
using UnityEngine;

public static class CustomExtendMethod
{

    public static Transform GetChildByName(this Transform parent, string childName)
    {
        for (int i = 0; i < parent.childCount; i++)
        {
            Transform child = parent.GetChild(i);
            if (child.name == childName)
            {
                return child;
            }
            //递归调用自身继续查找
            Transform found = child.GetChildByName(childName);
            if (found != null)
            {
                return found;
            }
        }
        return null;
    }
}
