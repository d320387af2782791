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
            Transform _childTf = parent.GetChild(i);
            if (_childTf.name == childName)
            {
                return _childTf;
            }
            //递归调用自身继续查找
            Transform _childTf1 = _childTf.GetChildByName(childName);
            if (_childTf1 != null)
            {
                return _childTf1;
            }
        }
        return null;
    }
}
