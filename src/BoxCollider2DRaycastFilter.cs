/*
 * Lets UI raycasts hit this element only where the point falls inside its BoxCollider2D, so points
 * outside the box are rejected.
 */
using UnityEngine;

[RequireComponent(typeof (BoxCollider2D))]
public class BoxCollider2DRaycastFilter : MonoBehaviour, ICanvasRaycastFilter {

    private BoxCollider2D _boxCollider;

    void Start()
    {
        _boxCollider = this.gameObject.GetComponent<BoxCollider2D>();
    }

    public bool IsRaycastLocationValid(Vector2 point, Camera eventCamera)
    {
        return _boxCollider.OverlapPoint(point);
    }
}
