using UnityEngine;

/// <summary>
/// An object placed on the map in map building; its FieldObjBounds follow its transform.
/// </summary>
public class FieldObject : MonoBehaviour
{
    /// <summary>
    /// The local scale it had when its bounds were made.
    /// </summary>
    public Vector3 oriScale;
}
