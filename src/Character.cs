/// <summary>
/// Builds character GameObjects from a PBViewCharacter description. `CreateRandomCharacter` fills a
/// description with random cloth, hair and colour values and passes it to `CreateCharacter`.
/// `CreateCharacter` loads a container prefab, hangs the body and hair prefabs under it as children
/// named "body" and "hair", and scales the container. It then tints the materials, sets the cloth
/// texture and adds this component. When a resource is missing, it logs the error and returns
/// whatever it has built so far. The static name helpers build the Resources paths from gender, age
/// type and zero-padded indexes. At run time the instance forwards animation and face requests to
/// the child components that `Awake` finds.
/// </summary>
public class Character : UnityEngine.MonoBehaviour
{
	public const int maxHairType = 2;
	public const int maxClothType = 2;
	public int currentFace;

	public int hairID;

	public int clothID;

	public PBViewCharacter myDisc = null;

	public UnityEngine.SkinnedMeshRenderer bodyRenderer;
	public UnityEngine.SkinnedMeshRenderer hairRender;

	private CharacterAnimation bodyAnim;
	private CharacterAnimation hairAnim;

	private FaceExpressionMgr faceAnim;

	/// <summary>
	/// Finds the children by the exact names "body" and "hair". If a child is missing, its fields
	/// stay null, and SetFace or PlayAnimation then throw NullReferenceException.
	/// </summary>
	private void Awake()
	{
		UnityEngine.Transform tmeph = gameObject.transform.Find("body");
		if (tmeph != null)
		{
			bodyAnim = tmeph.gameObject.GetComponent<CharacterAnimation>();
			faceAnim = tmeph.gameObject.GetComponent<FaceExpressionMgr>();
		}
		tmeph = gameObject.transform.Find("hair");
		if (tmeph != null)
		{
			hairAnim = tmeph.gameObject.GetComponent<CharacterAnimation>();
		}
	}

	/// <summary>
	/// Random.Range with ints excludes the upper bound, so cloth falls in 1..N, where N is the
	/// cloth count for female young. This path reads App.Game without the null check used in
	/// CreateCharacter.
	/// </summary>
	public static UnityEngine.GameObject CreateRandomCharacter(UnityEngine.Vector3 pos)
	{
		PBViewCharacter tmpCharacter = new PBViewCharacter();
		tmpCharacter.ageType = CharacterAgeType.young;
		tmpCharacter.gender = GenderType.female;

		tmpCharacter.cloth = UnityEngine.Random.Range(1, 1 + App.Game.GDHolder.GetClothNumber(tmpCharacter.gender, tmpCharacter.ageType));

		//cloth style
		int tmpMainIndex = GetClothMainIndex(tmpCharacter.gender, tmpCharacter.ageType, tmpCharacter.cloth);
		// The style count is looked up by the combined main index of gender, age and cloth.
		tmpCharacter.clothDetail = UnityEngine.Random.Range(1, 1 + App.Game.GDHolder.GetClothStyleNumber (tmpMainIndex));

		//hair 
		tmpCharacter.hair = UnityEngine.Random.Range(1, 1 + 2);
		tmpCharacter.faceType = 1;
		tmpCharacter.eyeType = 1;

		// Float Range includes both ends, so strongCoef is in 0.9..1.0 and heightCoef in
		// 0.95..1.0.
		tmpCharacter.strongCoef = 0.9f + UnityEngine.Random.Range (0f, 0.1f);
		tmpCharacter.heightCoef = 0.95f + UnityEngine.Random.Range (0f, 0.05f);

		// Each hair channel is 0..254, because the int upper bound is excluded.
		tmpCharacter.hairColorR = UnityEngine.Random.Range(0, 255);
		tmpCharacter.hairColorG = UnityEngine.Random.Range(0, 255);
		tmpCharacter.hairColorB = UnityEngine.Random.Range(0, 255);

		// Skin stays in a narrow pale band: red 230..254, green and blue 190..219.
		tmpCharacter.skinColorR = UnityEngine.Random.Range(230, 255);
		tmpCharacter.skinColorG = UnityEngine.Random.Range(190, 220);
		tmpCharacter.skinColorB = UnityEngine.Random.Range(190, 220);

		// A random hue at fixed saturation and value 0.7 gives cloth colours of equal strength,
		// floored to 0..255 integers.
		UnityEngine.Color tmpColor = SysUtil.HSV2RGB (UnityEngine.Random.Range (0f, 1f), 0.7f, 0.7f);
		tmpCharacter.clothColorR = UnityEngine.Mathf.FloorToInt(tmpColor.r * 255);
		tmpCharacter.clothColorG = UnityEngine.Mathf.FloorToInt(tmpColor.g * 255);
		tmpCharacter.clothColorB = UnityEngine.Mathf.FloorToInt(tmpColor.b * 255);

		UnityEngine.GameObject tmpObj = CreateCharacter (pos, tmpCharacter);
		tmpObj.name = "Character";

		// The Character component exists only if CreateCharacter got as far as AddComponent.
		Character tmpComp = tmpObj.GetComponent<Character> ();
		tmpComp.PlayAnimation (CharacterAnimation.AnimType.AnimType_Mood_Normal);
		tmpComp.SetFace (FaceTexture.satisfied);
		tmpComp.SetFace (7);

		return tmpObj;
	}
	/// <summary>
	/// Example: gender 2, age 2, cloth 3 gives 90000+2000+200+3 = 92203. Indexes stay distinct only
	/// while clothType is between 0 and 99.
	/// </summary>
	public static int GetClothMainIndex(int gender, int ageType, int clothType)
	{
		return 90000 + gender * 1000 + ageType * 100 + clothType;
	}

	/// <summary>
	/// Lowest index in the block for this gender and age; the matching max adds 99.
	/// </summary>
	public static int GetClothMainIndexMin(int gender, int ageType)
	{
		return 90000 + gender * 1000 + ageType * 100 + 1;
	}

	public static int GetClothMainIndexMax(int gender, int ageType)
	{
		return 90000 + gender * 1000 + ageType * 100 + 99;
	}

	/// <summary>
	/// The rotation comes from each prefab, and body and hair are placed at pos and then re-zeroed
	/// under the container.
	/// </summary>
	public static UnityEngine.GameObject CreateCharacter(UnityEngine.Vector3 pos, PBViewCharacter disc)
	{
		UnityEngine.GameObject tmpCharacter = null;
		string tmpRes = "Prefab/Character/";
		//Body res
		tmpRes = "Prefab/Character/" + "CharacterContainer";
		// Resources.Load returns null for a missing path, and that is the only early return that
		// yields null.
		UnityEngine.GameObject res = UnityEngine.Resources.Load(tmpRes) as UnityEngine.GameObject;
		if (res == null) {
			Logger.LogError ("cannot load prefab " + tmpRes);
			return tmpCharacter;
		}
		tmpCharacter = UnityEngine.Object.Instantiate(res, pos, res.transform.rotation);

		//Body res
		tmpRes = "Prefab/Character/" + GetBodyPrefabName(disc);
		res = UnityEngine.Resources.Load(tmpRes) as UnityEngine.GameObject;
		if (res == null)
		{
			Logger.LogError("cannot load prefab " + tmpRes);
			return tmpCharacter;
		}
		UnityEngine.GameObject tmpBodyObj = UnityEngine.Object.Instantiate(res, pos, res.transform.rotation);
		tmpBodyObj.name = "body";
		// The child is parented first and then reset, so it sits exactly at the container's origin
		// whatever pos was.
		tmpBodyObj.transform.parent = tmpCharacter.transform;
		tmpBodyObj.transform.localPosition = UnityEngine.Vector3.zero;
		tmpBodyObj.transform.localRotation = UnityEngine.Quaternion.identity;

		//Hair res
		tmpRes = "Prefab/Character/" + GetHairPrefabName(disc);
		res = UnityEngine.Resources.Load(tmpRes) as UnityEngine.GameObject;
		if (res == null)
		{
			Logger.LogError("cannot load prefab " + tmpRes);
			return tmpCharacter;
		}
		UnityEngine.GameObject tmpHairObj = UnityEngine.Object.Instantiate(res, pos, res.transform.rotation);
		tmpHairObj.name = "hair";
		tmpHairObj.transform.parent = tmpCharacter.transform;
		tmpHairObj.transform.localPosition = UnityEngine.Vector3.zero;
		tmpHairObj.transform.localRotation = UnityEngine.Quaternion.identity;

		//ajust strong and height
		UnityEngine.Vector3 tmpScale = new UnityEngine.Vector3(1f, 1f, 1f);
		tmpScale.y = disc.heightCoef;
		tmpScale.x = disc.strongCoef;
		tmpScale.z = disc.strongCoef;
		tmpCharacter.transform.localScale = tmpScale;

		//change the color of body
		UnityEngine.Transform tmeph = tmpBodyObj.transform.Find("Body");
		if (tmeph == null) {
			Logger.LogError("cannot find body of " + tmpBodyObj.name);
			return tmpCharacter;
		}
		UnityEngine.SkinnedMeshRenderer skinRender = tmeph.gameObject.GetComponent<UnityEngine.SkinnedMeshRenderer>();
		if (skinRender == null)
		{
			Logger.LogError("there is no SkinnedMeshRender on " + tmpBodyObj.name);
			return tmpCharacter;
		}

		// AddComponent runs Awake straight away, so the "body" and "hair" children must already be
		// attached, as they are above.
		Character charComp = tmpCharacter.AddComponent<Character>();
		charComp.bodyRenderer = skinRender;

		// Channels are divided by 255. The dark shade subtracts 0.3 and clamps at 0, so skin
		// 240,200,200 gives 0.941,0.784,0.784 and then 0.641,0.484,0.484.
		UnityEngine.Color tmpSkinColor = new UnityEngine.Color(disc.skinColorR / 255f, disc.skinColorG / 255f, disc.skinColorB / 255f, 1f);
		UnityEngine.Color tmpSkinDarkClor = tmpSkinColor;
		tmpSkinDarkClor.r = UnityEngine.Mathf.Max(0, tmpSkinDarkClor.r - 0.3f);
		tmpSkinDarkClor.g = UnityEngine.Mathf.Max(0, tmpSkinDarkClor.g - 0.3f);
		tmpSkinDarkClor.b = UnityEngine.Mathf.Max(0, tmpSkinDarkClor.b - 0.3f);

		UnityEngine.Color tmpClothColor = new UnityEngine.Color(disc.clothColorR / 255f, disc.clothColorG / 255f, disc.clothColorB / 255f, 1f);

		// Renderer.materials hands back per-renderer material instances, so these tints change
		// only this character.
		skinRender.materials[BodyMaterialIndex.Body].SetColor("_Color", tmpSkinColor);
		skinRender.materials[BodyMaterialIndex.Body].SetColor("_DarkColor", tmpSkinDarkClor);

		skinRender.materials[BodyMaterialIndex.Face].SetColor("_Color", tmpSkinColor);
		skinRender.materials[BodyMaterialIndex.Face].SetColor("_DarkColor", tmpSkinDarkClor);

		// Cloth is tinted through "_ColorR", not "_Color".
		skinRender.materials[BodyMaterialIndex.Cloth].SetColor("_ColorR", tmpClothColor);

		// Unlike the prefab paths, this name already holds its full folder, so no prefix is added.
		tmpRes = GetClothTextureName(disc);
		UnityEngine.Texture2D tmpTex = UnityEngine.Resources.Load(tmpRes) as UnityEngine.Texture2D;
		if (tmpTex == null) {
			Logger.LogError("cannot load texutre " + tmpRes);
			return tmpCharacter;
		}
		skinRender.materials[BodyMaterialIndex.Cloth].SetTexture ("_MainTex", tmpTex);

		// The mask texture is cleared only when game data is present and the config has haveMask
		// 0; otherwise the prefab's mask stays.
		if (App.Game != null) {
			int tmpClothMainIndex = GetClothMainIndex (disc.gender, disc.ageType, disc.cloth);
			if (App.Game.GDHolder.GetClothConfig (tmpClothMainIndex, disc.clothDetail).haveMask == 0) {
				skinRender.materials [BodyMaterialIndex.Cloth].SetTexture ("_MaskTex", null);
			}
		}

		tmeph = tmpHairObj.transform.Find("Hair");
		if (tmeph == null) {
			Logger.LogError("cannot find hair of " + tmpHairObj.name);
			return tmpCharacter;
		}
		UnityEngine.SkinnedMeshRenderer hairRender = tmeph.gameObject.GetComponent<UnityEngine.SkinnedMeshRenderer>();
		if (hairRender == null)
		{
			Logger.LogError("there is no SkinnedMeshRender on " + tmpHairObj.name);
			return tmpCharacter;
		}
		charComp.hairRender = hairRender;
		UnityEngine.Color tmpHairColor = new UnityEngine.Color(disc.hairColorR / 255f, disc.hairColorG / 255f, disc.hairColorB / 255f, 1f);
		UnityEngine.Color tmpHairDarkClor = tmpHairColor;
		tmpHairDarkClor.r = UnityEngine.Mathf.Max(0, tmpHairDarkClor.r - 0.3f);
		tmpHairDarkClor.g = UnityEngine.Mathf.Max(0, tmpHairDarkClor.g - 0.3f);
		tmpHairDarkClor.b = UnityEngine.Mathf.Max(0, tmpHairDarkClor.b - 0.3f);

		// Hair is tinted on material slot 0 only, with the same 0.3 darker shade as skin.
		hairRender.materials[0].SetColor("_Color", tmpHairColor);
		hairRender.materials[0].SetColor("_DarkColor", tmpHairDarkClor);

		return tmpCharacter;
	}

	/// <summary>
	/// Does nothing when bodyRenderer is null, which is the case for characters not built by
	/// CreateCharacter.
	/// </summary>
	public void SetClothColor(UnityEngine.Color c) {
		if (bodyRenderer != null) {
			bodyRenderer.materials [BodyMaterialIndex.Cloth].SetColor ("_ColorR", c);
		}
	}

	/// <summary>
	/// Example: female, young, cloth 3 gives "Body/F_Young_Body_03". Any gender but male maps to
	/// "F_", and any age but teenager or young maps to "MidAge_".
	/// </summary>
	public static string GetBodyPrefabName(PBViewCharacter disc)
	{
		string tmpPerfixName = System.String.Empty;

		string tmpGender = (disc.gender == GenderType.male) ? "M_" : "F_";
		string tmpAge = System.String.Empty;
		if (disc.ageType == CharacterAgeType.teenager)
		{
			tmpAge = "Child_";
		}
		else if (disc.ageType == CharacterAgeType.young)
		{
			tmpAge = "Young_";
		}
		else
		{
			tmpAge = "MidAge_";
		}
		string tmpMainIndex = disc.cloth.ToString();
		if (disc.cloth < 10)
		{
			tmpMainIndex = "0" + tmpMainIndex;
		}
		return "Body/" + tmpGender + tmpAge + "Body_" + tmpMainIndex;
	}

	/// <summary>
	/// Example: female, young, cloth 3, detail 4 gives
	/// "Textures/Character/ClothDetail/F_Young_Cloth_03_C04". Values of 100 or more are not padded.
	/// </summary>
	public static string GetClothTextureName(PBViewCharacter disc)
	{
		string tmpPerfixName = System.String.Empty;

		string tmpGender = (disc.gender == GenderType.male) ? "M_" : "F_";
		string tmpAge = System.String.Empty;
		if (disc.ageType == CharacterAgeType.teenager)
		{
			tmpAge = "Child_";
		}
		else if (disc.ageType == CharacterAgeType.young)
		{
			tmpAge = "Young_";
		}
		else
		{
			tmpAge = "MidAge_";
		}
		string tmpMainIndex = disc.cloth.ToString();
		if (disc.cloth < 10)
		{
			tmpMainIndex = "0" + tmpMainIndex;
		}
		string tmpSecondIndex = disc.clothDetail.ToString();
		if (disc.clothDetail < 10)
		{
			tmpSecondIndex = "0" + tmpSecondIndex;
		}
		return "Textures/Character/ClothDetail/" + tmpGender + tmpAge + "Cloth_" + tmpMainIndex + "_C" + tmpSecondIndex;
	}

	/// <summary>
	/// Example: female, young, hair 2 gives "Hair/F_Young_Hair_02".
	/// </summary>
	public static string GetHairPrefabName(PBViewCharacter disc)
	{
		string tmpPerfixName = System.String.Empty;

		string tmpGender = (disc.gender == GenderType.male) ? "M_" : "F_";
		string tmpAge = System.String.Empty;
		if (disc.ageType == CharacterAgeType.teenager)
		{
			tmpAge = "Child_";
		}
		else if (disc.ageType == CharacterAgeType.young)
		{
			tmpAge = "Young_";
		}
		else
		{
			tmpAge = "MidAge_";
		}

		string tmpMainIndex = disc.hair.ToString();
		if (disc.hair < 10)
		{
			tmpMainIndex = "0" + tmpMainIndex;
		}
		return "Hair/" + tmpGender + tmpAge + "Hair_" + tmpMainIndex;
	}

	/// <summary>
	/// Uses its own naming, such as "Prefab/People/Prefab_Young_Female", and the prefab must
	/// already carry a Character component.
	/// </summary>
	public static UnityEngine.GameObject Initialize(UnityEngine.Vector3 pos, int ageType, int gender, UnityEngine.Color hairColor, int cloth = 1, int hair = 1, int expression = 1)
	{
		string tmpPerfixName = null;
		if (gender == GenderType.female)
		{
			if (ageType == CharacterAgeType.teenager)
			{
				tmpPerfixName = "Child_Female";
			}
			else if (ageType == CharacterAgeType.young)
			{
				tmpPerfixName = "Young_Female";
			}
			else if (ageType == CharacterAgeType.elder)
			{
				tmpPerfixName = "Elder_Female";
			}
		}
		else if (gender == GenderType.male)
		{
			if (ageType == CharacterAgeType.teenager)
			{
				tmpPerfixName = "Child_Male";
			}
			else if (ageType == CharacterAgeType.young)
			{
				tmpPerfixName = "Young_Male";
			}
			else if (ageType == CharacterAgeType.elder)
			{
				tmpPerfixName = "Elder_Male";
			}
		}
		// If gender or age matches no branch, the prefix stays null, and concatenation yields
		// "Prefab/People/Prefab_".
		System.String nameStrPrefab = "Prefab/People/" + "Prefab_" + tmpPerfixName;
		UnityEngine.GameObject res = UnityEngine.Resources.Load(nameStrPrefab) as UnityEngine.GameObject;
		if (res == null)
		{
			Logger.LogError("failed to load character prefab " + nameStrPrefab);
			return null;
		}
		UnityEngine.GameObject characterObj = UnityEngine.Object.Instantiate(res);
		Character charComp = characterObj.GetComponent<Character>();
		if (charComp == null)
		{
			// The instantiated object is left in the scene when null is returned here.
			Logger.LogError(characterObj.name + " has NO character component!");
			return null;
		}
		characterObj.transform.position = pos;

		charComp.asset_prefix = tmpPerfixName;
		charComp.gender = gender;
		charComp.ageType = ageType;
		charComp.clothID = cloth;
		charComp.hairID = hair;
		return characterObj;
	}

	/// <summary>
	/// expression is passed on unchanged, for example one of the FaceTexture values.
	/// </summary>
	public void SetFace(int expression)
	{
		faceAnim.PlayExpression (expression);
	}

	public void PlayAnimation(CharacterAnimation.AnimType anim)
	{
		// Body and hair get the same request so that both animators stay in step.
		bodyAnim.PlayAnimation (anim);
		hairAnim.PlayAnimation (anim);
	}

	/// <summary>
	/// Pads single digits, so 7 gives "07"; a negative such as -5 is also below 10 and gives "0-5".
	/// </summary>
	private static string ConvertIntToString(int number)
	{
		string tmpStr = "";
		if (number < 10)
			tmpStr = "0" + number.ToString();
		else
			tmpStr = number.ToString();

		return tmpStr;
	}

	/// <summary>
	/// These defaults are overwritten by Initialize.
	/// </summary>
	public int gender = GenderType.male;
	public int ageType = CharacterAgeType.young;
	public string asset_prefix = "";

	//material index
	public class BodyMaterialIndex
	{
		/// <summary>
		/// Slot indexes into the body renderer's materials array; CreateCharacter tints Body, Face
		/// and Cloth.
		/// </summary>
		public const int Body = 0;
		public const int Face = 1;
		public const int Cloth = 2;
		public const int Eye = 3;
		public const int Mouth = 4;
	}

	/// <summary>
	/// Plain int constants, so any int can be passed; Initialize matches only these three values.
	/// </summary>
	public class CharacterAgeType
	{
		public const int teenager = 1;
		public const int young = 2;
		public const int elder = 3;
	}

	//gender
	public class GenderType
	{
		/// <summary>
		/// The path helpers treat every value other than male as female.
		/// </summary>
		public const int male = 1;
		public const int female = 2;
	}

	//face texture
	public class FaceTexture
	{
		/// <summary>
		/// Expression numbers passed to SetFace.
		/// </summary>
		public const int normal = 1;
		public const int satisfied = 2;
		public const int bored = 3;
		public const int angry = 4;
		public const int sad = 5;
	}

	private void Update()
	{
	}
}
