using UnityEngine;

public class PathPlanning : MonoBehaviour {

	// Use this for initialization
	void Start () {

	}

	// Update is called once per frame
	void Update () {

	}

	private static int GetPath(Vector2 source, Vector2 target) {
		return 0;
	}

	private static bool TryLeft() {
		return true;
	}

	private static bool TryRight() {
		return true;
	}

	private static bool TryUp() {
		return true;
	}

	private static bool TryDown() {
		return true;
	}
}
