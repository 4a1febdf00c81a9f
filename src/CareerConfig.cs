/*
 * Serializable data for one career, with int-id lists for social commands, skills and preferred
 * building types.
 */
using System;
using System.Collections.Generic;

[Serializable]
public class CareerConfig {
  public int id;
  public int category;
  public int level;
  public string c_name;
  public string l_name;
  public string c_desc;
  public string l_desc;

  public List<int> socialCmds;

  // skills
  public List<int> skills;

  public List<int> preferredBuildingType;
}
