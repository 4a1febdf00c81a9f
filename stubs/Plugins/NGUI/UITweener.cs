// Stand-in for NGUI's UITweener: the base of the Tween* components. Each frame (Update, driven by the
// frame loop) it moves its factor by the unscaled frame time over `duration`, after `delay`, shapes it
// by `method` and `animationCurve` and hands it to OnUpdate. A Once tween stops at the end, disables
// itself and runs onFinished; Loop starts over, PingPong turns back.
using System;
using System.Collections.Generic;
using UnityEngine;

public abstract class UITweener : MonoBehaviour
{
	public enum Method { Linear, EaseIn, EaseOut, EaseInOut }
	public enum Style { Once, Loop, PingPong }

	// The tween whose onFinished is running.
	public static UITweener current;

	public Method method = Method.Linear;
	public Style style = Style.Once;
	public AnimationCurve animationCurve = new AnimationCurve(new Keyframe(0f, 0f, 0f, 1f), new Keyframe(1f, 1f, 1f, 0f));
	public float delay = 0f;
	public float duration = 1f;
	public List<EventDelegate> onFinished = new List<EventDelegate>();

	bool mStarted = false;
	float mStartTime = 0f;
	float mDuration = 0f;
	float mAmountPerDelta = 1000f;
	float mFactor = 0f;

	// Factor change per second, signed by the direction of play.
	public float amountPerDelta
	{
		get
		{
			if (duration == 0f) return 1000f;
			if (mDuration != duration)
			{
				mDuration = duration;
				mAmountPerDelta = Mathf.Abs(1f / duration) * (mAmountPerDelta < 0f ? -1f : 1f);
			}
			return mAmountPerDelta;
		}
	}

	public float tweenFactor
	{
		get { return mFactor; }
		set { mFactor = Mathf.Clamp01(value); }
	}

	void Start() { Update(); }

	void Update()
	{
		float delta = Time.unscaledDeltaTime;
		float time = Time.unscaledTime;

		if (!mStarted)
		{
			delta = 0f;
			mStarted = true;
			mStartTime = time + delay;
		}
		if (time < mStartTime) return;

		mFactor += (duration == 0f) ? 1f : amountPerDelta * delta;

		if (style == Style.Loop)
		{
			if (mFactor > 1f) mFactor -= (float)Math.Floor(mFactor);
		}
		else if (style == Style.PingPong)
		{
			if (mFactor > 1f)
			{
				mFactor = 1f - (mFactor - (float)Math.Floor(mFactor));
				mAmountPerDelta = -mAmountPerDelta;
			}
			else if (mFactor < 0f)
			{
				mFactor = -mFactor;
				mFactor -= (float)Math.Floor(mFactor);
				mAmountPerDelta = -mAmountPerDelta;
			}
		}

		if (style == Style.Once && (duration == 0f || mFactor > 1f || mFactor < 0f))
		{
			mFactor = Mathf.Clamp01(mFactor);
			Sample(mFactor, true);
			enabled = false;
			if (current != this)
			{
				UITweener before = current;
				current = this;
				EventDelegate.Execute(onFinished);
				current = before;
			}
		}
		else Sample(mFactor, false);
	}

	public void AddOnFinished(EventDelegate.Callback del) { EventDelegate.Add(onFinished, del); }

	public void Sample(float factor, bool isFinished)
	{
		float val = Mathf.Clamp01(factor);
		if (method == Method.EaseIn)
		{
			val = 1f - (float)Math.Sin(0.5f * Mathf.PI * (1f - val));
		}
		else if (method == Method.EaseOut)
		{
			val = (float)Math.Sin(0.5f * Mathf.PI * val);
		}
		else if (method == Method.EaseInOut)
		{
			const float pi2 = Mathf.PI * 2f;
			val = val - (float)Math.Sin(val * pi2) / pi2;
		}
		OnUpdate(animationCurve != null ? animationCurve.Evaluate(val) : val, isFinished);
	}

	public void PlayForward() { Play(true); }
	public void PlayReverse() { Play(false); }

	public void Play(bool forward = true)
	{
		mAmountPerDelta = Mathf.Abs(amountPerDelta);
		if (!forward) mAmountPerDelta = -mAmountPerDelta;
		if (!enabled)
		{
			enabled = true;
			mStarted = false;
		}
		Update();
	}

	// Back to the start of the current direction, shown at once.
	public void ResetToBeginning()
	{
		mStarted = false;
		mFactor = (amountPerDelta < 0f) ? 1f : 0f;
		Sample(mFactor, false);
	}

	protected abstract void OnUpdate(float factor, bool isFinished);

	public virtual void SetStartToCurrentValue() { }
	public virtual void SetEndToCurrentValue() { }

	// The object's tween of that kind (added if missing), set to run once from now over duration.
	public static T Begin<T>(GameObject go, float duration, float delay = 0f) where T : UITweener
	{
		T comp = go.GetComponent(typeof(T)) as T;
		if (comp == null) comp = go.AddComponent<T>();
		comp.mStarted = false;
		comp.mFactor = 0f;
		comp.duration = duration;
		comp.mDuration = duration;
		comp.delay = delay;
		comp.mAmountPerDelta = duration > 0f ? Mathf.Abs(1f / duration) : 1000f;
		comp.style = Style.Once;
		comp.animationCurve = new AnimationCurve(new Keyframe(0f, 0f, 0f, 1f), new Keyframe(1f, 1f, 1f, 0f));
		comp.onFinished.Clear();
		comp.enabled = true;
		return comp;
	}
}
