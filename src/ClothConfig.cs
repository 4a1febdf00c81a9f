/*
 * Serializable record of one piece of clothing's fields.
 */
using System;

[Serializable]
public class ClothConfig {
  public int id;
  public string name;
  public int gender;
  public int ageType;
  public int mainIdx;
  public int subIndex;
  public int haveMask;
}
