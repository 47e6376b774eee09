/*
 * Copies the sorting layer and order of the engine child's SpriteRenderer onto its TrailRenderer
 * at start, so the trail draws in the sprite's layer.
 */
using UnityEngine;
using UnityEngine.UI;

public class loader : MonoBehaviour {
    private Vector3 newvec;
    private Quaternion nrotation;
    private Vector3 rotvec;

    void Start() {        
        TrailRenderer tr = transform.FindChild("engine").GetComponent<TrailRenderer>();
        SpriteRenderer sr = transform.FindChild("engine").GetComponent<SpriteRenderer>();
        tr.sortingLayerID = sr.sortingLayerID;
        tr.sortingOrder = sr.sortingOrder;
    }

    void FixedUpdate() {
    }
}
