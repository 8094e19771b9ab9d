/*
 * Floating text that copies DisplayText into its Text every frame and drifts upward when Speed is
 * positive. Its object is destroyed once DestroyAfter seconds have passed since Start.
 */
using UnityEngine;
using UnityEngine.UI;

public class TextOnSpotScript : MonoBehaviour {
    public string DisplayText;
    public Text TextPrefab;
    public float Speed;
    public float DestroyAfter;
    private float Timer;

    void Start() {
        Timer = DestroyAfter;
    }

    void Update() {
        Timer -= Time.deltaTime;
        if (Timer < 0) {
            Destroy(gameObject);
        }

        TextPrefab.text = DisplayText;

        if (Speed > 0) {
            transform.Translate(Vector3.up * Speed * Time.deltaTime);
        }
    }
}
