using UnityEngine;

/// <summary>
/// A MonoBehaviour whose Start and Update do nothing.
/// </summary>
public class StageSelectButtonCollider : MonoBehaviour {
	void Start () {
	
	}
	
	void Update () {
	
	}
}
