/*
 * Each frame sets C's rotation to the one that turns the direction of A's position into that of
 * B's, measured from the world origin, and draws both directions.
 */
using UnityEngine;

/// <summary>
/// 测试旋转
/// </summary>
public class TestRotation : MonoBehaviour {
    public Transform A, B, C;

    Quaternion q1 = Quaternion.identity;

    void Start() {
    }

    // Update is called once per frame
    void Update() {
        q1.SetFromToRotation(A.position, B.position);
        C.rotation = q1;

        Debug.DrawLine(Vector3.zero, A.position, Color.red);
        Debug.DrawLine(Vector3.zero, B.position, Color.green);
        Debug.DrawLine(C.position, C.position + new Vector3(0, 10, 0), Color.black);
        // Yellow shows C's turned up axis beside the black world-up line.
        Debug.DrawLine(C.position, C.TransformPoint(Vector3.up * 15), Color.yellow);
    }
}
