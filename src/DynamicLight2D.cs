/*
 * Renders the attached camera into a temporary screen-sized texture each frame. It then draws that
 * image to the screen through a material that combines it with an optional bloom texture and an
 * alpha mask of 2D light spots built on the CPU. While ImageEffectEnabled is set, Update projects
 * each light in curLights to the screen, paints its falloff into maskBuffer, uploads the result to
 * maskTex and sends the clamped colour settings to the material. OnPreRender points the camera at
 * srcRenderTex, and OnPostRender then reads that texture and releases it. Init must run first,
 * through Start, OnEnable, OnValidate or SwitchEffect, so the camera references, mask texture and
 * buffer exist.
 */
using System.Collections.Generic;
using FxProNS;
using UnityEngine;
using UnityEngine.UI;

[ExecuteInEditMode]
public class DynamicLight2D : MonoBehaviour
{
	public float brightnessAmount = 1.0f;
	public float saturationAmount = 1.0f;
	public float contrastAmount = 1.0f;
	public float baseLuminance = 0.1f;
	public Shader curShader;
	private Material curMaterial;
	

	//specific: alpha mask texture
	public List<Light> curLights = new List<Light>();
	public int maskTexWidth = 128;
	Texture2D maskTex; //holds the mask, easy to generate the hole effect

	int width = 512;
	int height = 512;
	Camera curCamera; //need point to represent the world position of a 2d light on screen
	public bool BloomEnabled;  	
	public bool VisualizeBloom;  	
	public bool ImageEffectEnabled;
	public BloomHelperParams bloomParams = new BloomHelperParams();
	public UITexture debugShowTex;
	public GameObject peopleGroup;
	
	// mask tex gen
	Color clearColor; //clear color of the mask tex
	public AnimationCurve animationCurve = new AnimationCurve(new Keyframe(0f,0f,0f,1f),new Keyframe(1f,1f,1f,0f));//animation curve for light attenuation
	float[,] maskBuffer; //a copy of the mask texture pixels, will be modified each frame
	
	int maskTexHeight;
	
	/// <summary>
	/// Creates the material from curShader on first access. HideAndDontSave keeps it out of the
	/// saved scene, and after OnDisable destroys it the next access builds a new one.
	/// </summary>
	private Material material
	{
		get
		{
			if (curMaterial == null)
			{
				curMaterial = new Material(curShader);
				curMaterial.hideFlags = HideFlags.HideAndDontSave;
			}
			return curMaterial;
		}
	}
	
	void Start()
	{
		Application.targetFrameRate = 60;
		// Without image effect support the component disables itself, so Update and the render
		// callbacks stop running.
		if (!SystemInfo.supportsImageEffects)
		{
			enabled = false;
			return;
		}
		Init();
	}


	private Camera cam;

	private RenderTexture srcRenderTex;

	void Init()
	{
		if (null == cam)
		{
			cam = gameObject.GetComponent<Camera>();
		}
		if (maskTex == null)
		{
			int wid = maskTexWidth;
			// The mask height follows the screen's aspect ratio. For example, width 128 on a
			// 1920x1080 screen gives r = 0.5625 and a height of 72.
			float r = 1.0f * Screen.height / Screen.width;
			int heit = (int)(wid * r);
			maskTexHeight = heit;
			maskTex = new Texture2D(wid, heit, TextureFormat.Alpha8, false);
			maskTex.wrapMode = TextureWrapMode.Clamp;
			curCamera = gameObject.GetComponent<Camera>();
			clearColor = new Color(0.0f, 0.0f, 0.0f, 0.0f);
		}
		if (maskBuffer == null)
		{
			// The buffer is square on the larger side, so every [x, y] index inside the mask fits.
			int maxWidth = Mathf.Max(maskTexWidth, maskTexHeight);
			maskBuffer = new float[maxWidth, maxWidth];
		}
		// These sizes are captured here, so OnPreRender keeps using them until Init runs again.
		width = Screen.width;
		height = Screen.height;
		material.SetFloat("_BrightnessAmount", brightnessAmount);
		material.SetFloat("_SaturationAmount", saturationAmount);
		material.SetFloat("_ContrastAmount", contrastAmount);
		material.SetFloat("_BaseLum", baseLuminance);
		material.SetTexture("_MaskTex", maskTex);
		if (BloomEnabled)
		{
			bloomParams.Quality = EffectsQuality.Fastest;
			Singleton<BloomHelper>.Instance.SetParams(bloomParams);
			Singleton<BloomHelper>.Instance.Init();
			Shader.EnableKeyword("FXPRO_HDR_OFF");
			Shader.DisableKeyword("FXPRO_HDR_ON");
			
		}
		
	}

	void OnPreRender()
	{
		// The depth buffer is needed for the camera's own scene rendering. The texture comes back
		// as srcRenderTex in OnPostRender.
		srcRenderTex = RenderTexture.GetTemporary(width,height,16);		
		cam.targetTexture = srcRenderTex;
	}

	
	void OnPostRender()
	{
		RenderTexture src = srcRenderTex;
		RenderTexture bloomTex = null;
		RenderTexture renderTex =null;
		var format = srcRenderTex.format;
		
		renderTex = RenderTexture.GetTemporary(srcRenderTex.width, srcRenderTex.height,
			0, format);
		Graphics.Blit(srcRenderTex,renderTex);

		if (BloomEnabled)
		{
    		// Halves the resolution before the bloom pass. The downsampled texture belongs to
    		// RenderTextureManager and is returned by ReleaseAllRenderTextures.
    		RenderTextureManager.Instance.SafeAssign(ref src,DownsampleTex(renderTex, 2f));
			bloomTex = RenderTexture.GetTemporary(src.width, src.height, 0, format);
    		Singleton<BloomHelper>.Instance.RenderBloomTexture(src, bloomTex);
			
    		material.SetTexture("_BloomTex", bloomTex);
    		// Shows only the bloom result on screen and skips the material pass.
    		if (VisualizeBloom)
    		{
    			cam.targetTexture = null;
    			Graphics.Blit(bloomTex,null);
				
	    		RenderTexture.ReleaseTemporary(srcRenderTex);
	    		RenderTexture.ReleaseTemporary(bloomTex);
				
	    		RenderTexture.ReleaseTemporary(renderTex);
	    		RenderTextureManager.Instance.ReleaseAllRenderTextures();
	    		return;
    		}
    	}
    	else
    	{
    		material.SetTexture("_BloomTex", null);
    	}
		
		
		// Clearing the target makes the null-destination Blit draw to the screen instead of back
		// into srcRenderTex.
		cam.targetTexture = null;
		Graphics.Blit(renderTex, null,material);
		
		RenderTexture.ReleaseTemporary(srcRenderTex);
		RenderTexture.ReleaseTemporary(renderTex);
		RenderTexture.ReleaseTemporary(bloomTex);
		RenderTextureManager.Instance.ReleaseAllRenderTextures();
	}


	void Update()
	{
		// Skips the frame until Init has created the mask texture and buffer.
		if (maskTex == null || maskBuffer == null)
		{ return; }
		if (!ImageEffectEnabled)
		{
			return;
		}
		
		UpdateMaskTexture();
		
		//set shader's property
		brightnessAmount = Mathf.Clamp(brightnessAmount, 0.0f, 1.5f);
		saturationAmount = Mathf.Clamp(saturationAmount, 0.0f, 2.0f);
		contrastAmount = Mathf.Clamp(contrastAmount, 0.0f, 3.0f);
		
		material.SetFloat("_BrightnessAmount", brightnessAmount);
		material.SetFloat("_SaturationAmount", saturationAmount);
		material.SetFloat("_ContrastAmount", contrastAmount);
		material.SetFloat("_BaseLum", baseLuminance);
		material.SetTexture("_MaskTex", maskTex);
		
		if(debugShowTex != null)
		{
			debugShowTex.mainTexture = maskTex;
		}
	}

	public void OnEnable()
	{
		Init();
	}

	public void OnValidate()
	{
		Init();
	}

	/// <summary>
	/// Disposes the shared render texture manager and the BloomHelper singleton, along with the
	/// material.
	/// </summary>
	void OnDisable()
	{
		if (curMaterial != null)
		{
			DestroyImmediate(curMaterial);
		}

		FxProNS.RenderTextureManager.Instance.Dispose();
		Singleton<BloomHelper>.Instance.Dispose();
	}

	//generate then apply the mask texture
	void UpdateMaskTexture()
	{
		//clear the buffer
		for (int i = 0; i < maskTexWidth; i++)
		{
			for (int j = 0; j < maskTexHeight; j++)
			{
				maskBuffer[i, j] = 0.0f;
			}
		}

		//for performance,if there's no light,do nothing
		if (curLights.Count == 0 || !ImageEffectEnabled)
		{
			maskTex.Apply();
			return;
		}

		float scrWidth = Screen.width;
		float scrHeight = Screen.height;
        
		for (int k = 0; k < curLights.Count; k++)
		{
			Light light = curLights[k];
			Vector3 pos = light.transform.position;
			// The range is measured in mask texels and floored. A range below 1 becomes 0, so the
			// loops below do not run and the light paints nothing.
			int range = Mathf.FloorToInt(light.range);
			float squareMaxRange = range * range;
			float intensity = Mathf.Min(light.intensity, 1.0f);

			//calculate the position of the light on the screen
			Vector3 scrPos = curCamera.WorldToScreenPoint(pos);			
			// For example, a light at screen point (960, 540) on 1920x1080 with a 128x72 mask
			// lands at (64, 36).
			Vector2 onMaskPos = new Vector2(scrPos.x / scrWidth * maskTexWidth, scrPos.y / scrHeight * maskTexHeight);
			// Scans a square around the light that excludes the upper edges. Texels outside the
			// texture are skipped below.
			for (int i = (int)onMaskPos.x - range; i < (int)onMaskPos.x + range; i++)
			{
				for (int j = (int)onMaskPos.y - range; j < (int)onMaskPos.y + range; j++)
				{
					int curX = i;
					int curY = j;

					//check if the current point is inside the mask texture
					if (curX >= 0 && curY >= 0 && curX < maskTexWidth && curY < maskTexHeight)
					{
						float squareOffsetX = curX - onMaskPos.x;
						float squareOffsetY = curY - onMaskPos.y;
						float squareDistance = squareOffsetX * squareOffsetX + squareOffsetY * squareOffsetY;

						if (squareDistance < squareMaxRange)
						{
							// The ratio uses squared distances, so the curve gets the squared
							// fraction of the range. For example, range 10 and an offset of 5 give
							// 25/100 = 0.25.
							float normalDistance = squareDistance / squareMaxRange;

							//get the light's attenuation on current point
							float attenuation = animationCurve != null ? animationCurve.Evaluate(normalDistance) : normalDistance;
							//reverse it
							float maskVal = 1.0f - attenuation;
							//scale it by the light's intensity
							maskVal *= intensity;

							float lastVal = maskBuffer[curX, curY];
							// Where lights overlap, the brighter value wins instead of the values
							// adding up, and the result is capped at 1.
							float sum = Mathf.Max(maskVal, lastVal);

							maskVal = Mathf.Min(1.0f, sum);

							maskBuffer[curX, curY] = maskVal;
						}
					}
				}
			}
		}
		//write the mask buffer to the mask texture
		for (int i = 0; i < maskTexWidth; i++)
		{
			for (int j = 0; j < maskTexHeight; j++)
			{
				
				float col = maskBuffer[i, j];
				// An Alpha8 texture stores only the alpha channel, and it gets the mask value.
				maskTex.SetPixel(i, j, new Color(col, col, col, col));
				
			}
		}
		//apply the changes
		maskTex.Apply();

	}

    
	bool IsInsideMaskTexture(int x, int y)
	{
		if (x >= maskTexWidth || y >= maskTexHeight)
			return false;
		else
			return true;
	}

	private static Material _tapMat;

	/// <summary>
	/// One tap material is shared by every instance and created on first use.
	/// </summary>
	private static Material TapMat
	{
		get
		{
			if (null == _tapMat)
			{
				_tapMat = new Material(Shader.Find("Hidden/FxProTap"));
				_tapMat.hideFlags = HideFlags.HideAndDontSave;
			}
			return _tapMat;
		}
	}
	
	/// <summary>
	/// Requests a target from RenderTextureManager, rounded to the nearest texel; for example,
	/// 1920x1080 downsampled by 2 gives 960x540. Four diagonal taps with bilinear filtering average
	/// the source into it.
	/// </summary>
	static public RenderTexture DownsampleTex(RenderTexture input, float downsampleBy)
	{
        RenderTexture tmp = FxProNS.RenderTextureManager.Instance.RequestRenderTexture(Mathf.RoundToInt(input.width / downsampleBy), Mathf.RoundToInt(input.height / downsampleBy), input.depth, input.format);
		tmp.filterMode = FilterMode.Bilinear;
		Graphics.BlitMultiTap(input, tmp, TapMat, new Vector2[] { new Vector2(-1, -1), new Vector2(-1, 1), new Vector2(1, 1),new Vector2(1, -1) });
		return tmp;
	}


	
	/// <summary>
	/// Both flags flip together. Init runs only when bloom turns on, so that BloomHelper gets its
	/// settings and shader keywords.
	/// </summary>
	public void SwitchEffect()
	{
		BloomEnabled = !BloomEnabled;
		ImageEffectEnabled = !ImageEffectEnabled;
		if (BloomEnabled)
		{
			Init();
		}
	}
	
	public void SwitchPeople()
	{
		// Toggles peopleGroup between active and inactive.
		peopleGroup.SetActive(!peopleGroup.activeSelf);
	}
}
