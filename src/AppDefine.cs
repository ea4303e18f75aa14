/*
 * Empty MonoBehaviour whose Start and Update hooks do nothing.
 */
using UnityEngine;

public class AppDefine : MonoBehaviour {

    void Start () {
		
	}
	

	void Update () {
		
	}
}
