/*
 * Serializable data for one city building name, stored as separate pre- and surname parts.
 */
using System;

[Serializable]
public class cityBuildingNameConfig {
  public int id;
  public int category;
  public string preName;
  public string surName;
  public string desc;
  public int shopType;
}
