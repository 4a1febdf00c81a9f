/*
 * Skill config row listing its dishes; Initialize is an empty virtual hook.
 */
using System.Collections.Generic;

public class SkillConfig
{
    public int id;
    public string name;
    public int level;
    public int type;
    public bool bPlayerCanLearn;
    public List<int> dishes = new List<int>();
    public virtual void Initialize()
    {
    }
}
