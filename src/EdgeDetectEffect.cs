/*
 * Runs an edge-detection pass on each camera frame and gives the shader the squared threshold, so
 * 0.2 becomes 0.04.
 */
using UnityEngine;

[AddComponentMenu("Image Effects/Edge Detection (Color)")]
[ExecuteInEditMode]
public class EdgeDetectEffect : ImageEffectBase {
	public float threshold = 0.2f;
	
	void OnRenderImage (RenderTexture source, RenderTexture destination) {
		material.SetFloat("_Treshold",threshold*threshold);
		Graphics.Blit (source, destination, material);
	}
}
