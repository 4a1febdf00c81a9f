/*
 * Holds guide steps grouped by their type's integer value and runs one group at a time. Init fills
 * the table through AccwizFactory, StartAccwiz selects a type's list and enters its first step,
 * NextStep advances by index, and EndAccwiz hides the shared AccwizFrame UI. The previous step is
 * exited before the next is entered.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

/// <summary>
/// 探索導線管理
/// Accwizは個別の探索案内を行う
/// </summary>
public class AccwizMgr
{
    /// <summary>
    /// Keyed by the enum's int value; list order is step order.
    /// </summary>
    Dictionary<int, List<Accwiz>> m_accwizDataDic = new Dictionary<int, List<Accwiz>>();
    Accwiz m_currentAccwiz = null;
    List<Accwiz> m_currentAccwizList = new List<Accwiz>();
    int m_currentAccwizIdx = 0;

    public AccwizMgr()
    {
        
    }

    public void Init() 
    {
        AccwizFactory.BuildAllInfo(this);
    }

    public void StartAccwiz(EAccwizType accwizType)
    {
        int accwizID = GetAccIDByType(accwizType);

        // An unregistered type does nothing and leaves any running guide unchanged.
        if(m_accwizDataDic.ContainsKey(accwizID))
        {
            m_currentAccwizList = m_accwizDataDic[accwizID];
            ActiveCurrentAccwiz(0);
        }
    }

    public void EndAccwiz()
    {
        AccwizFrame.Instance.HideUI();
    }

    void ActiveCurrentAccwiz(int curIdx)
    {
        // An index past the end, including 0 on an empty list, ends the guide instead of entering
        // a step.
        if(curIdx < m_currentAccwizList.Count)
        {
            DeActiveCurrentAccwiz();
            m_currentAccwizIdx = curIdx;
            m_currentAccwiz = m_currentAccwizList[curIdx];
            m_currentAccwiz.Enter();
        }
        else
        {
            EndAccwiz();
        }
    }

    void DeActiveCurrentAccwiz()
    {
        if(m_currentAccwiz != null)
        {
            m_currentAccwiz.Exit();
            m_currentAccwiz = null;
        }
    }

    public void NextStep()
    {
        // With eTest's three steps, index 2 equals Count - 1, so NextStep there ends the guide
        // instead of activating index 3.
        if (m_currentAccwizIdx == m_currentAccwizList.Count - 1)
        {
            EndAccwiz();
        }
        else
        {
            ActiveCurrentAccwiz(m_currentAccwizIdx + 1);
        }
    }

    EAccwizType GetTypeByInt(int accwizId)
    {
        // Values with no matching enum member map to eNone.
        if (Enum.IsDefined(typeof(EAccwizType), accwizId))
        {
            return (EAccwizType)accwizId;
        }
        return EAccwizType.eNone;
    }

    int GetAccIDByType(EAccwizType type)
    {
        return (int)type;
    }

    public bool IsRegister(EAccwizType type)
    {
        int accwizID = GetAccIDByType(type);
        return m_accwizDataDic.ContainsKey(accwizID);
    }

    public void Register(EAccwizType type, Accwiz accwiz)
    {
        int accwizID = GetAccIDByType(type);

        if (m_accwizDataDic.ContainsKey(accwizID))
        {
            // A step already in the type's list is not added twice.
            if (!m_accwizDataDic[accwizID].Contains(accwiz))
            {
                m_accwizDataDic[accwizID].Add(accwiz);
            }
        }
        else
        {
            m_accwizDataDic.Add(accwizID, new List<Accwiz>() { accwiz });
        }
    }

    public void UnRegister(EAccwizType type)
    {
        int accwizID = GetAccIDByType(type);

        if (m_accwizDataDic.ContainsKey(accwizID))
        {
            m_accwizDataDic.Remove(accwizID);
        }
    }
}
