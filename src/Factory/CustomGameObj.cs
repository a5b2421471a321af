/*
 * Wraps one GameObject so that every query and change first checks whether it is gone. Once the
 * object is destroyed or released, reads give false or null and writes do nothing. Busy asks
 * whether the object is active in the scene hierarchy, while Visible reads or sets only its own
 * active flag.
 */
using UnityEngine;

public class CustomGameObj
{
    private GameObject _obj;

    public CustomGameObj(GameObject obj)
    {
        _obj = obj;
    }

    public bool Broken
    {
        // Unity's overloaded == also treats a destroyed object as null, so this covers both a
        // released and a destroyed object.
        get { return _obj == null; }
    }

    public bool Busy
    {
        get { return !Broken && _obj.activeInHierarchy; }
    }

    public bool Visible
    {
        get
        {
            if (Broken)
                return false;

            return _obj.activeSelf;
        }
        set
        {
            if (Broken)
                return;

            _obj.SetActive(value);
        }
    }

    public GameObject findChild(string path, bool warn = true)
    {
        if (Broken)
            return null;

        Transform t = _obj.transform.Find(path);
        if (t == null)
        {
            // Passing warn false lets a caller probe for an optional child without logging.
            if (warn)
                Debug.LogWarning(_obj.name + " has no child " + path);
            return null;
        }
        return t.gameObject;
    }

    public T getComponent<T>() where T : Component
    {
        if (Broken)
            return null;

        return _obj.GetComponent<T>();
    }

    public static GameObject findFromRoot(string path)
    {
        return GameObject.Find(path);
    }

    protected virtual void onRelease()
    {
        // From here on, every member behaves as it does for a destroyed object.
        _obj = null;
    }
}
