/*
 * Spawns a grid of row by col test characters with random looks, alternating walking and sitting
 * animations.
 */
using UnityEngine;

public class testChar : MonoBehaviour {

	public int col = 1;
	public int row = 1;
	// Use this for initialization
	void Start () {
		// One data object is reused; each character overwrites the randomized fields before
		// CreateCharacter.
		PBViewCharacter data = new PBViewCharacter();
		
		data.ageType = 2;
		data.gender = 2;
		
		
		Vector3 pos = Vector3.zero;
		int index = 0;
		for (int j = 0; j < row; ++j) {
			pos.x = 0;
			// Each row moves back 1.4 in z before anything is placed, and x advances before each
			// character. With 2 rows and 2 cols the positions are (0.7, -1.4), (1.4, -1.4), (0.7,
			// -2.8) and (1.4, -2.8).
			pos.z -= 1.4f;
			
			for (int i = 0; i < col; ++i) {
				// Integer Random.Range excludes its maximum: cloth and hair are 1 or 2, and
				// clothDetail is 1 to 3. The float ranges below include both ends.
				data.cloth = Random.Range(1, 3);
				data.clothDetail = Random.Range(1, 4);
				data.hair = Random.Range(1, 3);
				data.faceType = 1;
				data.eyeType = 1;
				data.strongCoef = 1 + Random.Range(0.0f, 0.5f);
				data.heightCoef = 0.9f + Random.Range(0.0f, 0.2f);
				
				
				data.hairColorR = Random.Range(0, 255);
				data.hairColorG = Random.Range(0, 255);
				data.hairColorB = Random.Range(0, 255);
				
				// Skin channels: R is 230 to 254, G and B are 190 to 219.
				data.skinColorR = Random.Range(230, 255);
				data.skinColorG = Random.Range(190, 220);
				data.skinColorB = Random.Range(190, 220);
				
				// A random hue at fixed saturation and value 0.7, floored into channels of 0 to
				// 255.
				Color c = SysUtil.HSV2RGB(Random.Range(0.0f, 1), 0.7f, 0.7f);
				
				data.clothColorR = Mathf.FloorToInt(c.r * 255);
				data.clothColorG = Mathf.FloorToInt(c.g * 255);
				data.clothColorB = Mathf.FloorToInt(c.b * 255);
				
				
				pos.x += 0.7f;
				
				GameObject character = Character.CreateCharacter(pos, data);
				character.name = "Char_" + i.ToString() + "_" + j.ToString();
				
				Character charScript = character.GetComponent<Character>();
				charScript.PlayAnimation(CharacterAnimation.AnimType.AnimType_Mood_Normal);
				// index counts across rows, so walk and sit alternate through the whole grid
				// without restarting on each row.
				if (index % 2 == 0) {
					charScript.PlayAnimation(CharacterAnimation.AnimType.AnimType_Walk);
				}
				else {
					charScript.PlayAnimation(CharacterAnimation.AnimType.AnimType_Sit);
				}
				charScript.SetFace(2);
				charScript.SetFace(7);
				
				index++;
			}
		}
	}
}
