using UnityEngine;

// this script is specific to the draw shadow RTT custom shader
// it renders this camera with that shader as a replacement shader, keyed by the RenderType tag
// you need to set the render target, by script or editor way

public class ShadowRTT : MonoBehaviour
{
	Camera cam;
	Shader shadowRTShader;
	// Use this for initialization
	void Start ()
	{
		cam = this.gameObject.GetComponent<Camera>();
		// Disabled so it only renders through the explicit call below.
		cam.enabled = false;
		cam.backgroundColor = new Color(1.0f,1.0f,1.0f,0.0f);
		shadowRTShader = Shader.Find("Custom/draw shadow RTT");
	}
	
	void LateUpdate ()
	{
		// Once per frame; objects lacking a RenderType tag matched by the replacement shader are
		// skipped.
		cam.RenderWithShader(shadowRTShader,"RenderType");	

	}
}
