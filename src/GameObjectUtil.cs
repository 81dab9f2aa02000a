using UnityEngine;

/// <summary>
/// Static helpers for walking a GameObject hierarchy.
/// </summary>
public class GameObjectUtil
{

    /// <summary>
    /// Calls a handler for each child of a GameObject.
    /// </summary>
    /// <param name="gameObject">GameObject that contains the children to be iterated over.</param>
    /// <param name="childHandler">Callback function called for each childen of the gameObject.</param>
    /// <param name="recursive">If you want to iterate over the children of the children too, set this to true.</param>
    public static void IterateChildren(GameObject gameObject, ChildHandler childHandler, bool recursive)
    {
         DoIterate(gameObject, childHandler, recursive);
    }

    private static void DoIterate(GameObject gameObject, ChildHandler childHandler, bool recursive)
    {
        // Depth-first: each child is handled before its own children.
        foreach (Transform child in gameObject.transform)
        {
            childHandler(child.gameObject);

            if (recursive)
            {
                DoIterate(child.gameObject, childHandler, recursive);
            }
        }
    }

  

    /// <summary>
    /// The callback receives each child GameObject in turn.
    /// </summary>
    public delegate void ChildHandler(GameObject child);
}
