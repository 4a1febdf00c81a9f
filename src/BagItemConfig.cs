/*
 * Serializable record holding one bag item's data as plain public fields.
 */
using System;

[Serializable]
public class BagItemConfig {
  public int id;
  public int category;
  public string name;
  public string desc;
  public int value;
  public int basePrice;
  public int param;
  public int shopType;
  public int region;
}
