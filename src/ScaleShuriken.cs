/*
 * Scales the particle systems on this object and its direct children by the ratio of a 640
 * reference height to the UI root's manualHeight. On enable, it also sets every descendant
 * particle start size from a sprite's height.
 */
using UnityEngine;

	public class ScaleShuriken : MonoBehaviour
	{
		public float fScale = 1f;

		private float baseHeight = 640f;

		private static UIRoot root;

		public UISprite UseSprite;

		private void Awake()
		{
			if (root == null)
			{
				GameObject gameObject = GameObject.Find("UI Root");
				if (gameObject != null)
				{
					root = gameObject.GetComponent<UIRoot>();
					// Example: a manualHeight of 1280 gives an fScale of 0.5, which halves the
					// start size and speed.
					fScale = baseHeight / (float)root.manualHeight;
				}
			}
			else
			{
				fScale = baseHeight / (float)root.manualHeight;
			}
		}

		private void Start()
		{
			ParticleSystem component = GetComponent<ParticleSystem>();
			ScalePS(component);
			// Only direct children are scaled, not deeper descendants.
			foreach (Transform item in base.transform)
			{
				component = item.GetComponent<ParticleSystem>();
				ScalePS(component);
			}
		}

		private void ScalePS(ParticleSystem ps)
		{
			if (!(ps == null))
			{
				ps.startSize *= fScale;
				ps.startSpeed *= fScale;
			}
		}

		public void ResetSize(float parentScale = 1f)
		{
			if (UseSprite != null)
			{
				ParticleSystem[] componentsInChildren = GetComponentsInChildren<ParticleSystem>();
				foreach (ParticleSystem particleSystem in componentsInChildren)
				{
					float num = (float)UseSprite.height - 5f;
					// Example: a sprite height of 327, a y scale of 1 and a parentScale of 1 give
					// (327-5)*1*1/322, which is 1.
					particleSystem.startSize = num * UseSprite.transform.localScale.y * parentScale / 322f;
				}
			}
		}

		private void OnEnable()
		{
			ResetSize();
		}
	}
