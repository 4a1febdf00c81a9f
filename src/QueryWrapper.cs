/*
 * Shows the questionnaire built by QueryFrame and sends the answers to a survey server.
 * ShowNextQuestion fills the labels from the question at QueryFrame.curQuizId, advances the index,
 * and on the last question retargets the button to BtnCloseMsg. RefreshAnswer highlights a choice
 * and stores it, and Upload posts the answers as JSON.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.Networking;

public class QueryWrapper : MonoBehaviour
{
	public static QueryWrapper instance;

	public UILabel quizLabel;

	public List<UILabel> answerLabels = new List<UILabel>();

	public QuickMsgItem btnMsg;

	public UILabel btnLabel;

	private void Start()
	{
		// A blank placeholder prefab holds no answers: the prefab's seven answer labels "answer0"..
		// "answer6", each a QueryAnswerItem sending its index, are made here; the button starts as "next".
		if (this.answerLabels.Count == 0)
		{
			for (int i = 0; i < 7; i++)
			{
				Transform answer = base.transform.Find("answer" + i);
				this.answerLabels.Add(answer.GetComponent<UILabel>());
				answer.GetComponent<QueryAnswerItem>().answerId = i;
			}
			this.btnMsg.msgname = "BtnNextMsg";
		}
		this.ShowNextQuestion();
		// instance is set only at the end of Start, and QueryFrame's close handler uses it to
		// start the upload.
		QueryWrapper.instance = this;
	}

	private void ShowNextQuestion()
	{
		QueryConfig queryConfig = QueryFrame.allQuestions[QueryFrame.curQuizId];
		this.quizLabel.text = queryConfig.quizText;
		for (int i = 0; i < this.answerLabels.Count; i++)
		{
			UILabel uilabel = this.answerLabels[i];
			uilabel.color = Color.black;
			// Labels past the question's answer count are blanked; the seven labels show at most
			// seven answers.
			if (i < queryConfig.answers.Count)
			{
				uilabel.text = queryConfig.answers[i];
			}
			else
			{
				uilabel.text = string.Empty;
			}
		}
		QueryFrame.curQuizId++;
		// Example: with 5 questions, showing the fifth raises curQuizId to 5, so the button now
		// sends BtnCloseMsg.
		if (QueryFrame.curQuizId >= QueryFrame.allQuestions.Count)
		{
			this.btnMsg.msgname = "BtnCloseMsg";
			this.btnLabel.text = "完成问卷";
		}
	}

	private void RefreshAnswer(int answerId)
	{
		for (int i = 0; i < this.answerLabels.Count; i++)
		{
			UILabel uilabel = this.answerLabels[i];
			if (i == answerId)
			{
				uilabel.color = Color.blue;
				QueryFrame.answers[QueryFrame.curQuizId - 1] = answerId;
				Logger.LogYellow("选择了答案" + answerId);
			}
			else
			{
				uilabel.color = Color.black;
			}
		}
	}

	public void UploadAnswers()
	{
		base.StartCoroutine(this.Upload());
	}

	private IEnumerator Upload()
	{
		WWWForm form = new WWWForm();
		// Example: answers [2, 0, 1] are sent as the form field list with the value "[2,0,1]".
		string jsonStr = MiniJSON.Json.Serialize(QueryFrame.answers);
		form.AddField("list", jsonStr);
		// GAME_SURVEY_URL points the upload at a stand-in survey server on this machine.
		string url = Environment.GetEnvironmentVariable("GAME_SURVEY_URL") ?? "http://survey.example/server/cooksubmit";
		UnityWebRequest www = UnityWebRequest.Post(url, form);
		yield return www.SendWebRequest();
		// A failed upload is only logged.
		if (www.isNetworkError || www.isHttpError)
		{
			Logger.LogError(www.error);
		}
		else
		{
			Logger.Log("Form upload complete!");
		}
		yield break;
	}
}
