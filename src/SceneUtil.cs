using System.Collections.Generic;
using UnityEngine;

public static class SceneUtil
{
    /// <summary>
    /// In edit mode Destroy is not allowed, so DestroyImmediate is used there.
    /// </summary>
    public static void Destroy(GameObject gameObject)
    {
        if (Application.isPlaying)
        {
            Object.Destroy(gameObject);
        }
        else
        {
            Object.DestroyImmediate(gameObject);
        }
    }

    /// <summary>
    /// Walks up the parents recursively and returns null if no object up to the root has T. The
    /// class constraint also allows interface types.
    /// </summary>
    public static T GetComponentInObjectOrAncestors<T>(GameObject gameObject) where T : class
    {
        var component = gameObject?.GetComponent<T>();

        if (component != null)
        {
            return component;
        }

        if (gameObject.transform.parent == null)
        {
            return null;
        }

        return GetComponentInObjectOrAncestors<T>(gameObject.transform.parent.gameObject);
    }

    //Utility to get the closest object from a given list of objects
    public static T ClosestObjectInList<T>(Vector3 position, List<T> objects) where T : MonoBehaviour
    {
        // Returns null for an empty list. On equal distances the earlier item wins, because the
        // comparison is strict.
        T closestObject = null;
        // Holds a squared distance, so compare it only with other squared values.
        float closestDistance = float.MaxValue;

        foreach (var obj in objects)
        {
            //Calculate the vector from the position to the current object
            var vectorToObj = obj.transform.position - position;

            //Get the squared magnitude of the vector (avoiding the expensive square root calculation)
            var distanceSquared = vectorToObj.sqrMagnitude;

            //If this distance is smaller than our current closest, update our record
            if (distanceSquared < closestDistance)
            {
                closestDistance = distanceSquared;
                closestObject = obj;
            }
        }

        return closestObject;
    }
}
