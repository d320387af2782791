/*
 * Visitor speech bubble. Speak waits 2 seconds, shows a random line from the speak table for 2
 * more, hides it, then calls the callback it was given, which lets a caller chain the next
 * speaker.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class DialogSpeakVisitorCtrl : MonoBehaviour
{
	private Transform tsBg;
    private Text textSpeak;
    private Action randomSpeak;
	void Awake()
	{
		tsBg = transform.Find ("Bg");
		textSpeak = tsBg.Find ("CanvasContainer/Canvas/textGold").GetComponent<Text> ();
		UIHelper.SetActive (false, tsBg);
	}

	void OnDestroy()
	{

	}
	// Use this for initialization
	void Start()
	{

	}

	// Update is called once per frame
	void Update()
	{

	}

	public void Speak(Action _randomSpeak)
	{
		this.randomSpeak = _randomSpeak;
		StartCoroutine (Show ());
	}

	IEnumerator Show()
	{
        yield return new WaitForSeconds(2f);
		UIHelper.SetActive (true, tsBg);

		List<PSpeak> pSpeaks = Singleton<TableManager>.Instance.GetPSpeakData();
		// Integer Random.Range excludes its maximum, so the index runs from 0 to Count-1; an empty
		// table throws.
		textSpeak.text = pSpeaks[UnityEngine.Random.Range(0,pSpeaks.Count)].content;
		yield return Hide ();
	}

	IEnumerator Hide()
	{
        yield return new WaitForSeconds(Const.VISITOR_SPEAK_SHOW);
		UIHelper.SetActive (false, tsBg);
		// Calling back only after hiding keeps one visitor's line from overlapping the next
		// speaker's.
		this.randomSpeak ();
	}
}
