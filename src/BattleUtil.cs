/*
 * Holds shared battle constants and static state, plus helpers that shake the main camera and
 * build a random character appearance.
 */
using UnityEngine;
using System;


public class BattleUtil {
	public const float battleCameraEndOrthographicSize = 16.0f;
	public const float battleCameraStartOrthographicSize = 20.0f;
	public const float battleStateLoadTime = 0.5f;

	public const float gridShinePossibilityBeforeBattle = 0.1f;
	public const float gridShineDurationBeforeBattle = 0.5f;
	
	public const float hintCubeAlpha = 0.3f;

	public static bool bBlockOnly = false;
	public static int starsGotInPVPBattle = 0;

	public static int sceneBgId = 0;
    /// <summary>
    /// Does nothing when no main camera exists; the same strength is passed as the shake amount on
    /// all three axes for shakeTime seconds.
    /// </summary>
    public static void CameraShake(float shakeTime = 0.5f, float strength = 0.2f)
    {
        Vector3 shake_level = new Vector3(1.0f, 1.0f, 1.0f) * strength;
        if (Camera.main != null)
        {
            object[] objArray1 = new object[] { "time", shakeTime, "amount", shake_level };
            iTween.ShakePosition(Camera.main.gameObject, iTween.Hash(objArray1));
        }
    }

    public static PBViewCharacter CreateRandomCharacterDisc()
    {
        PBViewCharacter data = new PBViewCharacter();

        data.ageType = 2;
        data.gender = 2;
        // The integer Random.Range excludes its maximum, so 1 + count yields a cloth in 1..count.
        // The style count depends on the chosen cloth's main index, so the cloth must be picked
        // first.
        data.cloth = UnityEngine.Random.Range(1, 1 + App.Game.GDHolder.GetClothNumber(data.gender, data.ageType));
        int clothMainIndex = Character.GetClothMainIndex(data.gender, data.ageType, data.cloth);
        data.clothDetail = UnityEngine.Random.Range(1, 1 + App.Game.GDHolder.GetClothStyleNumber(clothMainIndex));
        // Hair is 1 or 2, and the colour channels below run 0..254 or to 254, because the integer
        // upper bound is exclusive.
        data.hair = UnityEngine.Random.Range(1, 3);
        data.faceType = 1;
        data.eyeType = 1;
        data.strongCoef = 1.0f + UnityEngine.Random.Range(0, 0.5f);
        data.heightCoef = 0.9f + UnityEngine.Random.Range(0, 0.2f);
        data.hairColorR = UnityEngine.Random.Range(0, 255);
        data.hairColorG = UnityEngine.Random.Range(0, 255);
        data.hairColorB = UnityEngine.Random.Range(0, 255);
        data.skinColorR = UnityEngine.Random.Range(230, 255);
        data.skinColorG = UnityEngine.Random.Range(190, 220);
        data.skinColorB = UnityEngine.Random.Range(190, 220);

        // Cloth colour is a random hue at fixed saturation and value 0.7, converted to 0..255
        // channels by flooring.
        float h = UnityEngine.Random.Range(0.0f, 1.0f);
        float s = 0.7f;
        float v = 0.7f;
        UnityEngine.Color c = SysUtil.HSV2RGB(h, s, v);
        data.clothColorR = Mathf.FloorToInt(c.r*255);
        data.clothColorG = Mathf.FloorToInt(c.g * 255);
        data.clothColorB = Mathf.FloorToInt(c.b * 255);

        return data;
    }
}
