using System.Collections.Generic;
using SimpleJSON;
using UnityEngine;

/// <summary>
/// Body-part database of the paper-doll portraits (roleImageNGUINew, roleImageNew): per gender
/// (0 male, 1 female) ten part tables in the order body, eye, eyeBow, face, hair, mouth, nose,
/// glass, hat, earing, each listing the sprite names of that part. A BodyPartParam picks one entry
/// of each table by 1-based index; 0 means the part is not worn.
/// </summary>
public class rolePartsNew
{
    [System.Serializable]
    public struct BodyPartParam
    {
        public int body;
        public int eye;
        public int eyeBow;
        public int face;
        public int hair;
        public int mouth;
        public int nose;
        public int glass;
        public int hat;
        public int earing;
    }

    /// <summary>
    /// One part table: its sprite names, the first being index 1.
    /// </summary>
    public class PartsDB
    {
        public List<string> data = new List<string>();
    }

    public const int PART_BODY = 0;
    public const int PART_EYE = 1;
    public const int PART_EYEBOW = 2;
    public const int PART_FACE = 3;
    public const int PART_HAIR = 4;
    public const int PART_MOUTH = 5;
    public const int PART_NOSE = 6;
    public const int PART_GLASS = 7;
    public const int PART_HAT = 8;
    public const int PART_EARING = 9;

    // Key of each table in Json/roleParts, in part order.
    static readonly string[] partNames = { "body", "eye", "eyeBow", "face", "hair", "mouth", "nose", "glass", "hat", "earing" };

    // Sprite name suffix of the eye, eyebrow and mouth variants for each expression, in
    // CharAnim2D.ExpressionType order (normal, bored, angry, sad, satisfied).
    static readonly string[] expressionSuffix = { "", "_bored", "_angry", "_sad", "_satisfied" };

    public List<PartsDB> partsDBMale = new List<PartsDB>();
    public List<PartsDB> partsDBFemale = new List<PartsDB>();

    /// <summary>
    /// Fills both genders' tables from Json/roleParts ({"male": {"body": [...], ...}, "female": ...}).
    /// A missing table stays empty, so its part shows nothing.
    /// </summary>
    public void InitData()
    {
        partsDBMale.Clear();
        partsDBFemale.Clear();

        TextAsset asset = Resources.Load("Json/roleParts") as TextAsset;
        JSONNode root = (asset != null) ? JSONNode.Parse(asset.text) : null;
        if (root == null)
        {
            Logger.LogError("cannot load body part tables Json/roleParts");
        }

        for (int k = 0; k < partNames.Length; k++)
        {
            partsDBMale.Add(LoadTable(root, "male", partNames[k]));
            partsDBFemale.Add(LoadTable(root, "female", partNames[k]));
        }
    }

    static PartsDB LoadTable(JSONNode root, string gender, string part)
    {
        PartsDB table = new PartsDB();
        if (root == null)
        {
            return table;
        }
        JSONNode arr = root[gender][part];
        for (int i = 0; i < arr.Count; i++)
        {
            table.data.Add(arr[i].Value);
        }
        return table;
    }

    /// <summary>
    /// A random look: every part is picked from its table; glasses, hat and earrings may also be
    /// left off (0).
    /// </summary>
    public void GetRandomBodyParam(out BodyPartParam bp, bool isMale)
    {
        List<PartsDB> db = isMale ? partsDBMale : partsDBFemale;
        bp = new BodyPartParam();
        bp.body = RandomIndex(db, PART_BODY, 1);
        bp.eye = RandomIndex(db, PART_EYE, 1);
        bp.eyeBow = RandomIndex(db, PART_EYEBOW, 1);
        bp.face = RandomIndex(db, PART_FACE, 1);
        bp.hair = RandomIndex(db, PART_HAIR, 1);
        bp.mouth = RandomIndex(db, PART_MOUTH, 1);
        bp.nose = RandomIndex(db, PART_NOSE, 1);
        bp.glass = RandomIndex(db, PART_GLASS, 0);
        bp.hat = RandomIndex(db, PART_HAT, 0);
        bp.earing = RandomIndex(db, PART_EARING, 0);
    }

    static int RandomIndex(List<PartsDB> db, int part, int min)
    {
        if (part >= db.Count || db[part].data.Count == 0)
        {
            return 0;
        }
        return Random.Range(min, db[part].data.Count + 1);
    }

    /// <summary>
    /// The part's 1-based index in the look, by part number.
    /// </summary>
    public static int GetPartIndex(BodyPartParam bp, int part)
    {
        switch (part)
        {
            case PART_BODY: return bp.body;
            case PART_EYE: return bp.eye;
            case PART_EYEBOW: return bp.eyeBow;
            case PART_FACE: return bp.face;
            case PART_HAIR: return bp.hair;
            case PART_MOUTH: return bp.mouth;
            case PART_NOSE: return bp.nose;
            case PART_GLASS: return bp.glass;
            case PART_HAT: return bp.hat;
            case PART_EARING: return bp.earing;
        }
        return 0;
    }

    /// <summary>
    /// The sprite of one part for a gender (0 male) and 1-based index, or "" when the part is not
    /// worn or the index is outside its table. Eyes, eyebrows and mouth take the expression's
    /// variant (CharAnim2D.ExpressionType order).
    /// </summary>
    public string GetSpriteName(int gender, int part, int index, int expression)
    {
        List<PartsDB> db = (gender == 0) ? partsDBMale : partsDBFemale;
        if (part < 0 || part >= db.Count || index < 1 || index > db[part].data.Count)
        {
            return "";
        }
        string spriteName = db[part].data[index - 1];
        if ((part == PART_EYE || part == PART_EYEBOW || part == PART_MOUTH)
            && expression > 0 && expression < expressionSuffix.Length)
        {
            spriteName += expressionSuffix[expression];
        }
        return spriteName;
    }
}
