/*
 * Builds and drives 2D customer figures. Static helpers pick random appearance values, compute
 * numeric cloth indices and resource path names, and load prefabs from Resources under
 * Prefab/Character2D or Prefab/People, logging and returning null when a prefab is missing. An
 * instance caches its CharAnim2D in Awake and forwards expression, animation and feedback calls to
 * it when present. Expressions also go to a roleImageNew component that is looked up on first use,
 * and OnLeave reaches that component only after SetFace has cached it.
 */
using UnityEngine;

public class Char2D : MonoBehaviour 
{
	/// <summary>
	/// Age codes start at 1; the name helpers map any value other than teenager or young to the
	/// MidAge_ prefix.
	/// </summary>
	public class CharacterAgeType {
		public const int teenager = 1;
		public const int young = 2;
		public const int elder = 3;
	}
	
	/// <summary>
	/// Gender codes; the name helpers treat every value other than male as female.
	/// </summary>
	public class GenderType {
		public const int male = 1;
		public const int female = 2;
	}
	
	public class FaceTexture {
		public const int normal = 1;
		public const int satisfied = 2;
		public const int bored = 3;
		public const int angry = 4;
		public const int sad = 5;
	}
	
	/// <summary>
	/// Zero-based slots into bodyRenderer.materials, so the renderer needs at least three materials
	/// before SetClothColor can index Cloth.
	/// </summary>
	public class BodyMaterialIndex {
		public const int Body = 0;
		public const int Face = 1;
		public const int Cloth = 2;
		public const int Eye = 3;
		public const int Mouth = 4;
	}
	
	/// <summary>
	/// Upper bound for the random hair choice, which draws 1 or 2.
	/// </summary>
	public const int maxHairType = 2;
	public const int maxClothType = 2;
	
	public int gender = GenderType.male;
	public int ageType = CharacterAgeType.young;
	public string asset_prefix = "";
	public int currentFace;
	
	public int hairID;
	public int clothID;
	
	public PBViewCharacter myDisc;
	
	public SkinnedMeshRenderer bodyRenderer;
	public SkinnedMeshRenderer hairRender;

	/// <summary>
	/// Cached once in Awake and may stay null, which is why every forwarding method checks it
	/// first.
	/// </summary>
	CharAnim2D anim;

	/// <summary>
	/// Looked up lazily by SetRoleImageFace, so it stays null until the first SetFace call.
	/// </summary>
	roleImageNew roleImg;
	
	// The paper-doll prefab carries no Live2D figure, so the lookup must not make one.
	void Awake() {
		anim = this.gameObject.GetComponent(typeof(CharAnim2D)) as CharAnim2D;
	}
	
	public static GameObject CreateRandomCharacter(Vector3 pos)
	{
		PBViewCharacter disc = new PBViewCharacter();
		disc.ageType = Char2D.CharacterAgeType.young;
		disc.gender = Char2D.GenderType.female;
		
		// Integer Random.Range excludes its upper bound, so 1 + count yields a cloth number from 1
		// to count; with 4 cloths the draw is 1, 2, 3 or 4.
		disc.cloth = UnityEngine.Random.Range(1, 1 + App.Game.GDHolder.GetClothNumber(disc.gender, disc.ageType));
		
		// The style count is looked up per main cloth index, so the style draw has to follow the
		// cloth draw.
		int clothMainType = Character.GetClothMainIndex(disc.gender, disc.ageType, disc.cloth);
		disc.clothDetail = UnityEngine.Random.Range(1, 1 + App.Game.GDHolder.GetClothStyleNumber(clothMainType));
		
		disc.hair = UnityEngine.Random.Range(1, Char2D.maxHairType + 1);
		
		disc.faceType = 1;
		disc.eyeType = 1;
		
		// Float Random.Range includes both ends, so strength lands in 0.9 to 1.0 and height in
		// 0.95 to 1.0.
		disc.strongCoef = 0.9f + UnityEngine.Random.Range(0, 0.1f);
		disc.heightCoef = 0.95f + UnityEngine.Random.Range(0, 0.05f);

		// Integer ranges exclude the top, so each hair channel is 0 to 254, and skin stays in 230
		// to 254 for red and 190 to 219 for green and blue.
		disc.hairColorR = UnityEngine.Random.Range(0, 255);
		disc.hairColorG = UnityEngine.Random.Range(0, 255);
		disc.hairColorB = UnityEngine.Random.Range(0, 255);

		disc.skinColorR = UnityEngine.Random.Range(230, 255);
		disc.skinColorG = UnityEngine.Random.Range(190, 220);
		disc.skinColorB = UnityEngine.Random.Range(190, 220);

		Color clothColor = SysUtil.HSV2RGB(UnityEngine.Random.Range(0f, 1f), 0.7f, 0.7f);
		// Channels in 0..1 are scaled to 0..255 and floored; a channel of 0.7 becomes 178.
		disc.clothColorR = Mathf.FloorToInt(clothColor.r * 255);
		disc.clothColorG = Mathf.FloorToInt(clothColor.g * 255);
		disc.clothColorB = Mathf.FloorToInt(clothColor.b * 255);
		
		GameObject obj = CreateCharacter(pos, disc);
		obj.name = "Character";
		
		return obj;
	}
	
	/// <summary>
	/// Packs gender, age and cloth into one id: female (2), young (2), cloth 3 gives 90000 + 2000 +
	/// 200 + 3 = 92203. Cloth numbers must stay below 100 or they run into the next age block.
	/// </summary>
	public static int GetClothMainIndex(int gender, int ageType, int clothType)
	{
		return 90000 + gender * 1000 + ageType * 100 + clothType;
	}
	
	/// <summary>
	/// Lowest id of a gender and age block; for female young this is 92201.
	/// </summary>
	public static int GetClothMainIndexMin(int gender, int ageType)
	{
		return 90000 + gender * 1000 + ageType * 100 + 1;
	}
	
	/// <summary>
	/// Highest id of the block; for female young this is 92299.
	/// </summary>
	public static int GetClothMainIndexMax(int gender, int ageType)
	{
		return 90000 + gender * 1000 + ageType * 100 + 99;
	}
	
	/// <summary>
	/// Loads the Live2D character prefab named by CharacterAssetName and places it at pos with the
	/// prefab's own rotation; it returns null after logging if the prefab is absent.
	/// </summary>
	public static GameObject CreateCharacter(Vector3 pos, PBViewCharacter disc) {
		GameObject rValue = null;
		string path_selected = "Prefab/Character2D/" + CharacterAssetName.live2DChar;
		UnityEngine.GameObject prefab = Resources.Load(path_selected) as GameObject;
		
		if(prefab == null) {
			Logger.LogError("cannot load prefab " + path_selected);
			return rValue;
		}
		rValue = UnityEngine.Object.Instantiate(prefab, pos, prefab.transform.rotation) as GameObject;
		return rValue;
	}
	
	/// <summary>
	/// Same load-and-place steps, but the prefab name comes from config.modelName.
	/// </summary>
	public static GameObject CreateCharacter(Vector3 pos, PeopleConfig config)
	{
		GameObject rValue = null;
		string path_selected = "Prefab/Character2D/" + config.modelName;
		UnityEngine.GameObject prefab = Resources.Load(path_selected) as GameObject;
		
		if(prefab == null) {
			Logger.LogError("cannot load prefab " + path_selected);
			return rValue;
		}
		rValue = UnityEngine.Object.Instantiate(prefab, pos, prefab.transform.rotation) as GameObject;
		
		return rValue;
	}

	/// <summary>
	/// Loads the random-role prefab and hands the config's body parameters and gender to its
	/// roleImageNew, so that prefab must carry that component.
	/// </summary>
	public static GameObject CreateCharacterWithBodyParam(Vector3 pos, PeopleConfig config)
	{
		GameObject rValue = null;
		string path_selected = "Prefab/Character2D/" + CharacterAssetName.randomRole2D;
		UnityEngine.GameObject prefab = Resources.Load(path_selected) as GameObject;

		if(prefab == null) {
			Logger.LogError("cannot load prefab " + path_selected);
			return rValue;
		}
		rValue = UnityEngine.Object.Instantiate(prefab, pos, prefab.transform.rotation) as GameObject;

		rValue.GetComponent<roleImageNew>().SetBodyParts(config.bodyParam, config.gender);

		return rValue;
	}

	/// <summary>
	/// Writes the colour into the _ColorR property of the cloth material; nothing happens when no
	/// body renderer is assigned.
	/// </summary>
	public void SetClothColor(Color c) {
		if(bodyRenderer != null) {
			bodyRenderer.materials[BodyMaterialIndex.Cloth].SetColor("_ColorR", c);
		}
	}
	
	/// <summary>
	/// Builds names such as Body/F_Young_Body_03 for a young female with cloth 3; numbers below 10
	/// gain a leading zero, and larger ones are used as they are.
	/// </summary>
	public static string GetBodyPrefabName(PBViewCharacter disc) {
		string prefixGender = string.Empty;
		string clothType = string.Empty;
		
		
		if(disc.gender == GenderType.male) {
			prefixGender = "M_";
		} else {
			prefixGender = "F_";
		}
		
		if(disc.ageType == CharacterAgeType.teenager) {
			clothType = "Child_";
		} else if (disc.ageType == CharacterAgeType.young) {
			clothType = "Young_";
		} else {
			clothType = "MidAge_";
		}
		
		string c = disc.cloth.ToString();
		if(disc.cloth < 10) {
			c = "0" + c;
		}
		
		string rValue = "Body/" + prefixGender + clothType + "Body_" + c;
		return rValue;
	}
		
	/// <summary>
	/// Appends the detail style as _C plus two digits, e.g.
	/// Textures/Character/ClothDetail/M_Child_Cloth_12_C05 for a teenage male with cloth 12 and
	/// detail 5.
	/// </summary>
	public static string GetClothTextureName(PBViewCharacter disc) {	
		string prefixGender = string.Empty;
		string clothType = string.Empty;
		
		if(disc.gender == GenderType.male) {
			prefixGender = "M_";
		} else {
			prefixGender = "F_";
		}
		
		if(disc.ageType == CharacterAgeType.teenager) {
			clothType = "Child_";
		} else if (disc.ageType == CharacterAgeType.young) {
			clothType = "Young_";
		} else {
			clothType = "MidAge_";
		}
		
		string c = disc.cloth.ToString();
		if(disc.cloth < 10) {
			c = "0" + c;
		}
		
		string d = disc.clothDetail.ToString();
		if(disc.clothDetail < 10) {
			d = "0" + d;
		}
		
		string rValue = "Textures/Character/ClothDetail/" + prefixGender + clothType + "Cloth_" + c + "_C" + d;
		return rValue;
	}
		
	
	/// <summary>
	/// Same scheme for hair, e.g. Hair/M_MidAge_Hair_02 for an elder male with hair 2.
	/// </summary>
	public static string GetHairPrefabName(PBViewCharacter disc) {	
		string prefixGender = string.Empty;
		string hairType = string.Empty;
		
		if(disc.gender == GenderType.male) {
			prefixGender = "M_";
		} else {
			prefixGender = "F_";
		}
		
		if(disc.ageType == CharacterAgeType.teenager) {
			hairType = "Child_";
		} else if (disc.ageType == CharacterAgeType.young) {
			hairType = "Young_";
		} else {
			hairType = "MidAge_";
		}
		
		string c = disc.hair.ToString();
		if(disc.hair < 10) {
			c = "0" + c;
		}
		
		string prefabName = "Hair/" + prefixGender + hairType + "Hair_" + c;
		return prefabName;
	}

	/// <summary>
	/// Picks a People prefab by gender and age, where elder maps to Elder_ rather than MidAge_. It
	/// instantiates the prefab, moves it to pos and copies gender, age, cloth, hair and the prefab
	/// suffix into its Character component. It returns null if the prefab fails to load or lacks
	/// Character.
	/// </summary>
	public static GameObject Initialize(Vector3 pos, int ageType, int gender, Color hairColor, int cloth = 1, int hair = 1, int expression = 1)
	{
		// Stays null for a gender or age outside the known codes, leaving the path ending at
		// Prefab_.
		string type = null;
		if (gender == GenderType.female) {
			if (ageType == CharacterAgeType.teenager) {
				type = "Child_Female";
			} else if (ageType == CharacterAgeType.young) {
				type = "Young_Female";
			} else if (ageType == CharacterAgeType.elder) {
				type = "Elder_Female";
			}
		} else if (gender == GenderType.male) {
			if (ageType == CharacterAgeType.teenager) {
				type = "Child_Male";
			} else if (ageType == CharacterAgeType.young) {
				type = "Young_Male";
			} else if (ageType == CharacterAgeType.elder) {
				type = "Elder_Male";
			}
		}
		string prefabName =  "Prefab/People/Prefab_" + type;
		UnityEngine.GameObject rValue = Resources.Load(prefabName) as GameObject;
		
		if(rValue == null) {
			Logger.LogError("failed to load character prefab " + prefabName);
			return null;
		}

		GameObject obj = GameObject.Instantiate(rValue) as GameObject;
		Character ch = obj.GetComponent<Character>();
		if(ch == null) {
			Logger.LogError(obj.name + " has NO character component!");
			return null;
		}
		obj.transform.position = pos;
		ch.asset_prefix = type;
		ch.gender = gender;
		ch.ageType = ageType;
		ch.clothID = cloth;
		ch.hairID = hair;
	
		return obj;
	}

	/// <summary>
	/// The roleImageNew update runs whether or not an animator exists.
	/// </summary>
	public void SetFace(int expression) {
		if(anim != null) {
			anim.PlayExpression(expression);
		}

		SetRoleImageFace(expression);
	}

	/// <summary>
	/// Fetches roleImageNew from this object on first use and reuses it afterwards.
	/// </summary>
	void SetRoleImageFace(int expression){
		if(roleImg == null){
			roleImg = this.gameObject.GetComponent<roleImageNew>();
		}
		roleImg.SetEmotion(expression);
	}

	//anim
	public void PlayAnimation(CharAnim2D.AnimType anim) {
		if(this.anim != null) {
			this.anim.PlayAnimation(anim);
		}
	}
	
	public void PlayFeedbackAnim(int feedback) {
		if(anim != null) {
			anim.PlayFeedbackAnim(feedback);
		}
	}
	
	/// <summary>
	/// Pads one-digit numbers with a zero, e.g. 7 gives 07 and 15 stays 15.
	/// </summary>
	private static string ConvertIntToString(int number)
	{
		string rValue = "";
		if (number < 10)
		{
			rValue = "0" + number.ToString();
		}
		else
		{
			rValue = number.ToString();
		}
		
		return rValue;
	}

	/// <summary>
	/// Forwards only once roleImg has been cached by an earlier SetFace.
	/// </summary>
	public void OnLeave() {
		if(roleImg != null){
			roleImg.OnLeave();
		}
	}

	public CharAnim2D Anim {
		get {
			return anim;
		}
	}
}
