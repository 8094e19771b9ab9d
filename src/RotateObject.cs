/*
 * Spins this object about its local up axis at speed degrees per second.
 */
using UnityEngine;

public class RotateObject : MonoBehaviour {
    public float speed = 100.0f;

    void Update() {
        transform.Rotate(Vector3.up * Time.deltaTime * speed);
    }
}
