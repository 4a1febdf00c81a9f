using System.Collections.Generic;

/// <summary>
/// All scenarios by id. Chat and command replies are picked by the first line of a scenario:
/// QueryDialog(key) draws one at random among those with relationParam == key, and
/// QueryDialogByInteractCmd(key, result) takes the first with relationParam == key and
/// paramType3 == result.
/// </summary>
public class ScenarioConfigManager
{
    Dictionary<int, ScenarioConfig> scenarioDic = new Dictionary<int, ScenarioConfig>();
    Dictionary<int, PBScenarioConf> firstRowDic = new Dictionary<int, PBScenarioConf>();

    public void ParseConfig(List<PBScenarioConf> plots)
    {
        foreach (PBScenarioConf row in plots)
        {
            if (!scenarioDic.ContainsKey(row.pk))
            {
                scenarioDic.Add(row.pk, new ScenarioConfig(row.pk));
                firstRowDic.Add(row.pk, row);
            }
            scenarioDic[row.pk].ParseAndAddLineConfig(row);
        }
    }

    /// <summary>
    /// Null when no scenario has that id.
    /// </summary>
    public ScenarioConfig QueryConfig(int scenarioId)
    {
        ScenarioConfig cfg = null;
        scenarioDic.TryGetValue(scenarioId, out cfg);
        return cfg;
    }

    /// <summary>
    /// Null when no scenario is marked with that key.
    /// </summary>
    public ScenarioConfig QueryDialog(int key)
    {
        List<ScenarioConfig> found = new List<ScenarioConfig>();
        foreach (PBScenarioConf row in firstRowDic.Values)
        {
            if (row.relationParam == key)
            {
                found.Add(scenarioDic[row.pk]);
            }
        }
        if (found.Count == 0)
        {
            return null;
        }
        return found[UnityEngine.Random.Range(0, found.Count)];
    }

    public ScenarioConfig QueryDialogByInteractCmd(int key, int result)
    {
        foreach (PBScenarioConf row in firstRowDic.Values)
        {
            if (row.relationParam == key && row.paramType3 == result)
            {
                return scenarioDic[row.pk];
            }
        }
        return null;
    }
}
