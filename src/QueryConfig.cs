/*
 * Config rows: name parts used for random naming, and a quiz question with its answers.
 */
using System.Collections.Generic;

public class randomNamesConfig
{
    public int id;
    public string surName;
    public string femaleFirstName;
    public string maleFirstName;
}
public class QueryConfig
{

    public int id;
    public string quizText;
    public List<string> answers = new List<string>();
}
