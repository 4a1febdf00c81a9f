using UnityEngine;

/// <summary>
/// Moves the object along a quadratic Bezier from startPosition to endPosition, bent by
/// anchorPoint, then destroys it and reports price.
/// </summary>
public class BezierVFX2D : MonoBehaviour {

	// the points on bezier curve
	public Vector2 startPosition;
	public Vector2 endPosition;

	public Vector2 anchorPoint;

	public int price;

	public delegate void FlyCompleteHandler(int bType);
	public event FlyCompleteHandler OnFlyComplete; 

	public float m_Duration;

	public bool bStartAtOnce = true;

	public float m_delay ;

	float m_Time;
	bool bStarted;
	bool bFinished;

	// Use this for initialization
	void Start () 
	{
		if (bStartAtOnce)
			bStarted = true;

		m_Time = 0.0f;
		bFinished = false;

		// Places the object at startPosition on its first frame before rendering.
		Update();
	}

	void OnDestroy()
	{
		if (OnFlyComplete != null) {
            OnFlyComplete = null;
		}
	}
	// Update is called once per frame
	void Update () 
	{
		// The object waits at startPosition until the delay has passed; the flight's time counts
		// from then.
		if (!bStarted && !bStartAtOnce) {
			m_Time += Time.deltaTime;
			if (m_Time <= m_delay){
				transform.localPosition = startPosition;
				return;
			}
			bStarted = true;
			m_Time -= m_delay;
		}
		else
		{
			m_Time += Time.deltaTime;
		}
		
		float f = m_Time / m_Duration;
		f = Mathf.Clamp01(f);
		
		// Squaring f eases in: halfway through time the curve is only at 0.25.
		f = f*f;
		
		Vector3 v = (1.0f-f)*(1.0f-f) * startPosition + (1.0f-f)*f*2.0f*anchorPoint+f*f*endPosition;
		transform.localPosition = v;
		
		// bFinished keeps the callback from firing twice before Destroy takes effect at frame end.
		if (bFinished == false&& m_Time >=m_Duration) {
			bFinished = true;
			Destroy(this.gameObject);
			if(OnFlyComplete!=null)
			{
				OnFlyComplete(price);
			}
		}

	}
}
