/*
 * Holds one scenario's lines keyed by serialIndex in a SortedList, so ScenarioLines iterates in
 * index order. ParseAndAddLineConfig wraps each PBScenarioConf in a ScenarioLineConfig and
 * overwrites any earlier line with the same index.
 */
using System.Collections.Generic;

public class ScenarioConfig
{
    #region 数据成员
    SortedList<int, ScenarioLineConfig> scenarioLines = new SortedList<int, ScenarioLineConfig>();

    #endregion
    #region 属性
    public int ScenarioID
    {
        get;
        private set;
    }
    public SortedList<int, ScenarioLineConfig> ScenarioLines
    {
        get { return scenarioLines; }
    }

    #endregion
    #region 构造器
    public ScenarioConfig(int scenarioID)
    {
        ScenarioID = scenarioID;
    }
    public void ParseAndAddLineConfig(PBScenarioConf pbConf)
    {
        scenarioLines[pbConf.serialIndex] = new ScenarioLineConfig(pbConf);
    }
    #endregion
}
