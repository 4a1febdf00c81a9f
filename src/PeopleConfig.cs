/*
 * Config for a person. It holds identity fields, an ordered raw body-part list that InitBodyParam
 * unpacks into a BodyPartParam, and employee stats such as salary, morale, and chef and manager
 * experience and levels.
 */
using System.Collections.Generic;


public class PeopleConfig
{

    public int id;
    public string name;
    public string modelName;
    public int gender;
    public int age;
    public int personality;

    public rolePartsNew.BodyPartParam bodyParam;
    public List<int> rawBodyParts = new List<int>();


    /// <summary>
    /// rawBodyParts needs at least ten entries in fixed order, from index 0 for body to index 9 for
    /// earing; a shorter list throws ArgumentOutOfRangeException. Each call replaces bodyParam.
    /// </summary>
    public virtual void InitBodyParam()
    {
        bodyParam = new rolePartsNew.BodyPartParam();
        bodyParam.body = rawBodyParts[0];
        bodyParam.eye = rawBodyParts[1];
        bodyParam.eyeBow = rawBodyParts[2];
        bodyParam.face = rawBodyParts[3];
        bodyParam.hair = rawBodyParts[4];
        bodyParam.mouth = rawBodyParts[5];
        bodyParam.nose = rawBodyParts[6];
        bodyParam.glass = rawBodyParts[7];
        bodyParam.hat = rawBodyParts[8];
        bodyParam.earing = rawBodyParts[9];
    }

    #region 员工项

    public int occupationID;
    public int reputationCoef;
    public int baseMoral;
    public int baseSalary;
    public int spicy;
    public int ripe;
    public int feedBackOverSpicy;
    public int feedBackOverRaw;
    public int feedBackOverRipe;
    public List<int> chef_skills = new List<int>();
    public int chef_exp;
    public int chef_level;
    public int mgr_exp;
    public int mgr_level;
    public int mgr_operation;
    public int mgr_leadership;
    public int mgr_luck;

    #endregion


}
