/*
 * Runs a Live2D character as a Unity component. `load` builds the model, textures, optional
 * physics, expressions, motions and the idle motion from the assigned assets, and `Awake` calls it
 * after `Live2D.init`. Each `Update` turns mouse drags into head, body and eye parameters and adds
 * breathing, eye blink and physics. It then steps the motion queue and the current expression
 * before `update`, and `OnRenderObject` draws the model. `PlayFeedbackAnim` starts a one-shot
 * motion that `Update` times with `Time.deltaTime`; when it runs out, the idle motion restarts and
 * `onMotionFinished` fires.
 */
using System.Collections.Generic;
using UnityEngine;
using live2d;
using live2d.framework;

/// <summary>
/// With this attribute, Update and OnRenderObject also run in the editor, so both reload the model
/// when it is still null.
/// </summary>
[ExecuteInEditMode]
public class CharAnim2D : MonoBehaviour
{
	public enum AnimType
	{
		AnimType_Mood_Satisfied,//满意
		AnimType_Mood_Normal,//中性
		AnimType_Mood_Bored,//无聊
		AnimType_Mood_Angry,//生气
		AnimType_Mood_Sad,//伤心
		AnimType_Walk,//走动
		AnimType_Stop,//站立
		AnimType_Sit,//坐下
	}
	public enum ExpressionType {
		Exp_Normal,
		Exp_Bored,
		Exp_Angry,
		Exp_Sad,
		Exp_Satisfied
	}
    public enum FeedbackAnim {
		FAnim_Great,
		FAnim_Delighted,
		FAnim_Nod,
		FAnim_Surprise,
		FAnim_Dislike,
		FAnim_Sayno,
		FAnim_Refuse
    }

	//model data
	public TextAsset mocFile;
	/// <summary>
	/// Optional: when it is null, physics stays null and the physics step is skipped.
	/// </summary>
	public TextAsset physicsFile;
	public Texture2D[] textureFiles;
	/// <summary>
	/// Null entries are skipped on load, so an index into the motions list counts only the non-null
	/// files.
	/// </summary>
	public TextAsset[] motionFiles;
	public TextAsset[] expressionFiles;
	/// <summary>
	/// Loaded with no null check, so it must be assigned.
	/// </summary>
	public TextAsset idleMotionFile;

	private Live2DModelUnity live2DModel = null;
	private L2DPhysics physics = null;
	/// <summary>
	/// Maps canvas units to the object's local space; Update multiplies it by localToWorldMatrix
	/// each frame.
	/// </summary>
	private Matrix4x4 live2DCanvasPos;

	private EyeBlinkMotion eyeBlink = new EyeBlinkMotion();
	private L2DTargetPoint dragMgr = new L2DTargetPoint();

	private Live2DMotion motion;
	private MotionQueueManager motionMgr;
	private List<Live2DMotion> motions = new List<Live2DMotion>();
	private List<L2DExpressionMotion> expressions = new List<L2DExpressionMotion>();

	/// <summary>
	/// Stays null until PlayExpression is called; from then on it is applied every frame.
	/// </summary>
	private L2DExpressionMotion currentExpression;
	/// <summary>
	/// Length in seconds of the running one-shot motion, from getDurationMSec times 0.001.
	/// </summary>
	private float currentMotionDuration = 0;
	private float timeCurrentMotionPlayed = 0;
	/// <summary>
	/// Set by PlayMotionOnce and cleared by Update once the elapsed time passes
	/// currentMotionDuration.
	/// </summary>
	private bool bPlayingMotion = false;

	private Live2DMotion idleMotion;

	/// <summary>
	/// Raised only when a one-shot motion started through PlayMotionOnce ends, not for the idle
	/// motion.
	/// </summary>
	public delegate void OnMotionFinished();
	public event OnMotionFinished onMotionFinished; 
	
	void Awake()
	{
		// The library is initialised before load, which creates model objects.
		Live2D.init();
		load();
		motionMgr.startMotion(idleMotion, false);
	}

	void load()
	{
		live2DModel = Live2DModelUnity.loadModel(mocFile.bytes);

		for (int i = 0; i < textureFiles.Length; i++)
		{
			live2DModel.setTexture(i, textureFiles[i]);
		}

		float modelWidth = live2DModel.getCanvasWidth();
		// Builds a square orthographic box that is modelWidth wide, with bottom and top passed as
		// modelWidth and 0, so canvas y grows downward.
		live2DCanvasPos = Matrix4x4.Ortho(0, modelWidth, modelWidth, 0, -50.0f, 50.0f);

		if (physicsFile != null)
		{
			physics = L2DPhysics.load(physicsFile.bytes);
		}

		// As with motions, null expression files are skipped, so PlayExpression indexes only the
		// loaded ones.
		for (int i = 0; i < expressionFiles.Length; i++)
		{
			if (expressionFiles[i] != null)
			{
				expressions.Add(L2DExpressionMotion.loadJson(expressionFiles[i].bytes));
			}
		}

		// Created here because Awake starts the idle motion on it right after load returns.
		motionMgr = new MotionQueueManager();
		for (int i = 0; i < motionFiles.Length; i++)
		{
			if (motionFiles[i] != null)
			{
				motions.Add(Live2DMotion.loadMotion(motionFiles[i].bytes));
			}
		}

		idleMotion = Live2DMotion.loadMotion(idleMotionFile.bytes);
	}

	void Update()
	{
		if(live2DModel == null)
		{
			load();
		}

		live2DModel.setMatrix(transform.localToWorldMatrix * live2DCanvasPos);

		// Outside play mode, only the pose is refreshed and drawn; input, motions and expressions
		// are skipped.
		if (!Application.isPlaying)
		{
			live2DModel.update();
			return;
		}

		Vector3 pos = Input.mousePosition;

		// The frame of the press itself is ignored; tracking starts on the next frame while the
		// button is held.
		if (!Input.GetMouseButtonDown(0))
		{
			if (Input.GetMouseButton(0) && UICamera.hoveredObject == null)
			{
				// Maps the screen to the range -1..1, so x at 75% of the width gives 0.75*2-1 =
				// 0.5. Drags that start over a UI object are ignored.
				dragMgr.Set(pos.x / Screen.width * 2.0f - 1.0f, pos.y / Screen.height * 2.0f - 1.0f);
			}
			else if (Input.GetMouseButtonUp(0))
			{
				// Releasing the button recentres the target, and dragMgr.update then eases the
				// pose back.
				dragMgr.Set(0, 0);
			}
		}

		dragMgr.update();

		// Target 0.5 gives a head angle of 15 and a body angle of 5. The eyeball values are
		// negated.
		live2DModel.setParamFloat("PARAM_ANGLE_X", dragMgr.getX() * 30);

		live2DModel.setParamFloat("PARAM_ANGLE_Y", dragMgr.getY() * 30);
		live2DModel.setParamFloat("PARAM_BODY_ANGLE_X", dragMgr.getX() * 10);
		live2DModel.setParamFloat("PARAM_EYE_BALL_X", -dragMgr.getX());
		live2DModel.setParamFloat("PARAM_EYE_BALL_Y", -dragMgr.getY());

        // The time in seconds is scaled by 2π, and dividing by 3 below gives one breath every 3
        // seconds, with a value between 0 and 1.
        double tmSec = UtSystem.getUserTimeMSec() / 1000.0 * 2 * System.Math.PI;
		live2DModel.setParamFloat("PARAM_BREATH", (float)(0.5 + 0.5 * System.Math.Sin(tmSec / 3.0)));

		eyeBlink.setParam(live2DModel);

		if (physics != null)
		{
			physics.updateParam(live2DModel);
		}

		if (bPlayingMotion)
		{
			motionMgr.updateParam(live2DModel);
			timeCurrentMotionPlayed += Time.deltaTime;
			// When the motion has run longer than its duration, the queue is cleared and the idle
			// motion restarts before listeners are told.
			if (timeCurrentMotionPlayed > currentMotionDuration)
			{
				bPlayingMotion = false;
				motionMgr.stopAllMotions();
				motionMgr.startMotion(idleMotion, false);
				if(onMotionFinished != null)
				   onMotionFinished();
				Logger.LogCharacter("end play motion");
			}
		}

		motionMgr.updateParam(live2DModel);

		if (currentExpression != null)
		{
			// The expression is laid over the parameters the motions have just set.
			currentExpression.updateParamExe(live2DModel, 10, 1, null);
		}

		live2DModel.update();
	}

	void OnRenderObject()
	{
		if (live2DModel == null)
		{
			load();
		}
		
		if (live2DModel.getRenderMode() == 0)
		{
			live2DModel.draw();
		}
	}

	public void PlayAnimation(AnimType animToPlay)
	{
		motionMgr.startMotion(motion, false);
	}

	/// <summary>
	/// feedback is an index into the loaded motions, not into motionFiles; an index out of range
	/// throws ArgumentOutOfRangeException.
	/// </summary>
	public void PlayFeedbackAnim(int feedback)
    {
		Live2DMotion tmpAnim = motions[feedback];
		PlayMotionOnce(tmpAnim);
    }

	private void PlayMotionOnce(Live2DMotion motion)
	{
		timeCurrentMotionPlayed = 0;
		// Example: a 2500 ms motion gives 2.5 seconds.
		currentMotionDuration = 0.001f * motion.getDurationMSec(); ;
		Logger.LogCharacter("start play motion for " + currentMotionDuration);

		motionMgr.startMotion(motion, false);
		bPlayingMotion = true;
	}

	public void PlayExpression(int exp)
	{
		Logger.LogCharacter("start play expression  " + exp + " for " + gameObject.name);
		// exp indexes the non-null expressions in load order; the expression stays until it is
		// replaced.
		currentExpression = expressions[exp];
	}

	/// <summary>
	/// Unity calls this when the mouse is released over the same collider it was pressed on.
	/// </summary>
	void OnMouseUpAsButton()
    {
		PlayAnimation(AnimType.AnimType_Sit);
	}
}
