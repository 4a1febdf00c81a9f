/*
 * Serializable container data; slots starts as an empty list, not null.
 */
using System;
using System.Collections.Generic;

[Serializable]
public class ContainerConfig {
  public int id;
  public string name;
  public int equipId;
  public List<int> slots = new List<int>();
}
