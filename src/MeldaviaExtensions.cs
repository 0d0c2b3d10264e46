/*
 * Extension helpers for GameObject: finding a direct child by name or tag, and axis-aligned box
 * overlap tests. The overlap tests treat each transform position as a box centre. They report
 * overlap when the centres are closer than half the summed sizes on both x and y.
 */
using Holoville.HOTween;
using UnityEngine;

public static class MeldaviaExtensions
{

    public static GameObject FindChildByName(this GameObject go, string objectName)
    {
        var transform = go.GetComponent<Transform>();
        if (transform == null)
        {
            transform = go.transform;
        }
        
        // Enumerating a Transform visits only direct children, so grandchildren are never found,
        // and the first match wins when names repeat.
        foreach (Transform childTrans in transform)
        {
            if (childTrans.gameObject.name == objectName)
            {
                return childTrans.gameObject;
            } 
        }

        return null;
    }

    public static GameObject FindChildByTag(this GameObject go, string childTagName)
    {
        var transform = go.GetComponent<Transform>();

        // As with the name search, only direct children are checked and the first match is
        // returned.
        foreach(Transform trans in transform)
        {
            if (trans.gameObject.tag == childTagName)
            {
                return trans.gameObject;
            }
        }

        return null;
    }

    public static bool IntersectBoxCollider2D(this GameObject go1, GameObject go2)
    {
        // Both objects need a BoxCollider2D. Its raw size is used, with no transform scale,
        // collider offset or rotation.
        var size1 = ((BoxCollider2D)go1.collider2D).size;
        var size2 = ((BoxCollider2D)go2.collider2D).size;
        
        // Example: centres 3 apart on x with widths 2 and 2 gives 3 < 2, which is false. Edges
        // that touch exactly also count as no overlap because the test is strict.
        if ((Mathf.Abs(go1.transform.position.x - go2.transform.position.x) < Mathf.Abs(size1.x + size2.x)/2.0f) &&
            (Mathf.Abs(go1.transform.position.y - go2.transform.position.y) < Mathf.Abs(size1.y + size2.y)/2.0f))
        {
            return true;
        }
        return false;
    }

    /// <summary>
    /// Same test, but the second object's size comes from the caller, so only go1 needs a box
    /// collider.
    /// </summary>
    public static bool IntersectBoxCollider2D(this GameObject go1, GameObject go2, Vector2 size2)
    {
        var size1 = ((BoxCollider2D)go1.collider2D).size;

        if ((Mathf.Abs(go1.transform.position.x - go2.transform.position.x) < Mathf.Abs(size1.x + size2.x) / 2.0f) &&
            (Mathf.Abs(go1.transform.position.y - go2.transform.position.y) < Mathf.Abs(size1.y + size2.y) / 2.0f))
        {
            return true;
        }
        return false;
    }

    /// <summary>
    /// Both sizes come from the caller, so neither object needs a collider.
    /// </summary>
    public static bool IntersectBox2D(this GameObject go1, Vector2 size1, GameObject go2, Vector2 size2)
    {
        if ((Mathf.Abs(go1.transform.position.x - go2.transform.position.x) < Mathf.Abs(size1.x + size2.x) / 2.0f) &&
            (Mathf.Abs(go1.transform.position.y - go2.transform.position.y) < Mathf.Abs(size1.y + size2.y) / 2.0f))
        {
            return true;
        }
        return false;
    }
}
