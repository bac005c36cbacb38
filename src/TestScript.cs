/*
 * Turns keyboard input into presses on a sibling AssembledPiece_Button, and on T spawns a
 * wireframe copy with a copy of the target mesh inside it.
 */
using UnityEngine;

public class TestScript : MonoBehaviour {
	public PolyMeshTarget targetMesh;
	public GameObject WireframeMesh;
	AssembledPiece_Button apbutton;
	// Use this for initialization
	void Start () {
		
	}
	
	// Update is called once per frame
	void Update () {
		// The button component is looked up on the first Update and cached after that.
		if (apbutton == null) {
			apbutton = GetComponent<AssembledPiece_Button> ();
		}

		if (Input.GetKeyDown (KeyCode.Space) && apbutton.bcanspace) {
			apbutton.OnPointerDown (null);
		}
		if (Input.GetKeyUp (KeyCode.Space) && apbutton.bcanspace) {
			apbutton.OnPointerUp (null);
		}

		// Holding P fires a full press and release on every frame the key stays down, while Space
		// follows its separate key-down and key-up events.
		if (Input.GetKey (KeyCode.P) && apbutton.bcanspace) {
			apbutton.OnPointerDown (null);
			apbutton.OnPointerUp (null);
		}


		if (Input.GetKeyDown (KeyCode.T)) {
			// The wireframe copy is parented to this object, and the target mesh copy is nested
			// under it.
			Transform WireframeObj = Instantiate (WireframeMesh.transform, this.transform);
			Instantiate (targetMesh.transform, WireframeObj.transform);
			WireframeObj.ChangeLayerOnSelfAndChildren (5);
		}
	}
	Vector3 GetPreviewPiecePosition(){
		return Vector3.zero;
	}
}
