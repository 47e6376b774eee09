using UnityEngine;

public class linkline : MonoBehaviour {
    private global global;
    private LineRenderer line;

	// Use this for initialization
	void Start () {
        // The LineRenderer material's horizontal texture scale is the link length divided by 0.2,
        // so the texture repeats about once every 0.2 units of length.
        this.global = GameObject.Find("global").GetComponent<global>();
        this.line = this.gameObject.GetComponent<LineRenderer>();
        this.line.useWorldSpace = false;
        this.line.material.mainTextureScale = new Vector2(this.global.linklineLength / 0.2f, 1);
    }
	
	// Update is called once per frame
	void Update () {
	
	}
}
