/*
 * Spins its object about local Y by rotationSpeed degrees each frame, regardless of frame time.
 */
using UnityEngine;

public class FeiBiao : MonoBehaviour {
    private Transform tf;
    public float rotationSpeed = 100f;
    void Start () {
        tf = this.transform;
    }
	
	//每帧调用
	void Update () {
        tf.Rotate(new Vector3(0, rotationSpeed, 0));

    }
}
