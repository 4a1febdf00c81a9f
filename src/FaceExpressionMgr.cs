/*
 * Animates a character's face by setting texture and atlas offset on two materials of the child
 * Body's SkinnedMeshRenderer, one channel for eyes and one for the mouth. PlayExpression copies an
 * expressionData entry into a channel's playbackParam and starts it. Update then gives each
 * playing channel one tick once interval seconds have built up. A tick advances the channel's tick
 * count, and the next queued frame applies only when its time2ChangeTex equals that count. A
 * channel stops on the tick after its last frame is applied.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

public class FaceExpressionMgr : MonoBehaviour {
  /// <summary>
  /// Only eye_blink_satisfied (0) makes PlayExpression use the eye channel; every other type goes
  /// to the mouth.
  /// </summary>
  public class FaceExpressionType {
    public const int eye_blink_satisfied = 0;
    public const int eye_satisfied = 1;
    public const int eye_normal = 2;
    public const int eye_bored = 3;
    public const int eye_angry = 4;
    public const int eye_sad = 5;
    public const int mouth_satisfied = 6;
    public const int mouth_normal = 7;
    public const int mouth_bored = 8;
    public const int mouth_angry = 9;
    public const int mouth_sad = 10;
  }
  public List<Texture2D> tex_eyes;
  public List<Texture2D> tex_mouth;

  [SerializeField]
  public List<FaceExpression> expressionData = new List<FaceExpression>();

  /// <summary>
  /// Seconds per tick; at 60 fps (about 0.0167 s per frame) a tick falls on every second Update.
  /// </summary>
  public float interval = 0.03f;

  const int eyeMatID = 3;
  const int mouthMatID = 4;
  SkinnedMeshRenderer renderer;

  /// <summary>
  /// currentFrame counts ticks since start, bPlayTime holds seconds since the last tick, and
  /// currentExpressionFrameIdx is the next frame to apply.
  /// </summary>
  public class playbackParam {
    public int currentFrame;
    public bool bPlaying;
    public float bPlayTime;
    public int currentExpressionFrameIdx;
    public List<FaceExpressionFrame> currentExpression = new List<FaceExpressionFrame>();
  }
  playbackParam eyeExpression;
  playbackParam mouthExpression;

  void Awake() {
    // Without a Body child both channels stay null, so Update does nothing.
    Transform body = gameObject.transform.Find("Body");
    if (body == null) {
      Logger.LogError(gameObject.name + " has NO body!");
      return;
    }

    renderer = body.gameObject.GetComponent<SkinnedMeshRenderer>();

    eyeExpression = new playbackParam();
    mouthExpression = new playbackParam();
  }

  void Update() {
    UpdateEye();
    UpdateMouth();
  }

  void UpdateEye() {
    if (eyeExpression == null || !eyeExpression.bPlaying) {
      return;
    }

    eyeExpression.bPlayTime += Time.deltaTime;
    // The timer is reset, not reduced, so at most one tick happens per Update.
    if (eyeExpression.bPlayTime >= interval) {
      PlayNextEyeFrame();
    }
  }

  void UpdateMouth() {
    if (mouthExpression == null || !mouthExpression.bPlaying) {
      return;
    }

    mouthExpression.bPlayTime += Time.deltaTime;
    if (mouthExpression.bPlayTime >= interval) {
      PlayNextMouthFrame();
    }
  }

  public void PlayExpression(int expressionID) {
    if (expressionData.Count <= expressionID || expressionData[expressionID] == null) {
      Logger.LogError("cannot find expression " + expressionID);
      return;
    }

    if (expressionData[expressionID].type == FaceExpressionType.eye_blink_satisfied) {
      eyeExpression.currentExpression.Clear();
      eyeExpression.currentExpression.AddRange(expressionData[expressionID].expression);
      // Starting at -1 makes the first tick 0; a new expression replaces whatever this channel was
      // playing.
      eyeExpression.currentFrame = -1;
      eyeExpression.bPlayTime = 0f;
      eyeExpression.currentExpressionFrameIdx = 0;
      eyeExpression.bPlaying = true;
    } else {
      mouthExpression.currentExpression.Clear();
      mouthExpression.currentExpression.AddRange(expressionData[expressionID].expression);
      mouthExpression.currentFrame = -1;
      mouthExpression.bPlayTime = 0f;
      mouthExpression.currentExpressionFrameIdx = 0;
      mouthExpression.bPlaying = true;
    }
  }

  void PlayNextEyeFrame() {
    eyeExpression.currentFrame++;

    eyeExpression.bPlayTime = 0f;

    // An empty expression stops on its first tick.
    if (eyeExpression.currentExpressionFrameIdx >= eyeExpression.currentExpression.Count) {
      StopEyeAnimation();
      return;
    }

    SetEyeFrame(eyeExpression.currentFrame);
  }

  void PlayNextMouthFrame() {
    mouthExpression.currentFrame++;

    mouthExpression.bPlayTime = 0f;

    if (mouthExpression.currentExpressionFrameIdx >= mouthExpression.currentExpression.Count) {
      StopMouthAnimation();
      return;
    }

    SetMouthFrame(mouthExpression.currentFrame);
  }

  void StopEyeAnimation() {
    eyeExpression.bPlaying = false;
  }

  void StopMouthAnimation() {
    mouthExpression.bPlaying = false;
  }

  void SetEyeFrame(int id) {
    // The index advances only on an exact tick match, so frames must be listed with rising
    // time2ChangeTex values.
    FaceExpressionFrame frame = eyeExpression.currentExpression[eyeExpression.currentExpressionFrameIdx];

    if (frame.time2ChangeTex != id) {
      return;
    }

    int tempIdx = frame.texIndex2Change;
    // Eye cells step half the texture across and a quarter down: texIndex2Change 5 gives c = 2, r
    // = 1, offset (0.5, 0.5).
    int c = tempIdx / 2;
    int r = tempIdx % 2;

    // Returning here leaves the index unchanged; later ticks no longer match, so this channel
    // keeps playing without finishing.
    if (frame.texName >= tex_eyes.Count) {
      Logger.LogError("cannot find eye texture " + frame.texName);
      return;
    }
    Texture2D tex = tex_eyes[frame.texName];

    float f1 = r * 0.5f;
    float f2 = c * 0.25f;

    // Slot 3 equals eyeMatID; Renderer.materials works on this renderer's own material instances.
    renderer.materials[3].SetTexture("_MainTex", tex);
    renderer.materials[3].SetTextureOffset("_MainTex", new Vector2(f1, f2));
    eyeExpression.currentExpressionFrameIdx++;
  }

  void SetMouthFrame(int id) {
    FaceExpressionFrame frame = mouthExpression.currentExpression[mouthExpression.currentExpressionFrameIdx];
    if (frame.time2ChangeTex != id) {
      return;
    }

    int tempIdx = frame.texIndex2Change;
    // Mouth cells step a quarter both ways: texIndex2Change 6 gives c = 1, r = 2, offset (0.5,
    // 0.25).
    int c = tempIdx / 4;
    int r = tempIdx % 4;

    if (frame.texName >= tex_mouth.Count) {
      Logger.LogError("cannot find mouth texture " + frame.texName);
      return;
    }
    Texture2D tex = tex_mouth[frame.texName];

    float f1 = r * 0.25f;
    float f2 = c * 0.25f;

    renderer.materials[4].SetTexture("_MainTex", tex);
    renderer.materials[4].SetTextureOffset("_MainTex", new Vector2(f1, f2));
    mouthExpression.currentExpressionFrameIdx++;
  }

  public void RandomEyeBlink() {
    // Range(0, 100) returns 0 to 99, so values 61 to 99 give a 39% blink chance per call.
    if (UnityEngine.Random.Range(0, 100) > 60) {
      PlayExpression(0);
    }
  }
}
