/*
 * Serializable data for one chat quiz: a question, three answer strings, and two int lists per
 * answer, matched by the numeric suffix.
 */
using System;
using System.Collections.Generic;

[Serializable]
public class ChatQuizConfig {
  public int id;
  public int category;
  public string quizText;
  public string answer1;
  public string answer2;
  public string answer3;
  public int relevance;
  public List<int> rsp2Answer1;
  public List<int> rsp2Answer2;
  public List<int> rsp2Answer3;
  public List<int> rspTxt2Answer1;
  public List<int> rspTxt2Answer2;
  public List<int> rspTxt2Answer3;
}
