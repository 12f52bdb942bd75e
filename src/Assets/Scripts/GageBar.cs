/*
 * Places three marker objects beside their reference transforms at start and offers coroutines
 * that fill the mimic, beaver and cupid bars over a given number of seconds, one step per second.
 */
using UnityEngine;
using System.Collections;
using UnityEngine.UI;

public class GageBar : MonoBehaviour {

	public Image minicBar;
	public Image beaverBar;
	public Image cupidBar;
	public GameObject mimicPos;
	public GameObject beaverPos;
	public GameObject cupidPos;

	public Transform mimicTr;
	public Transform beaverTr;
	public Transform cupidTr;

	public GameObject cupidOnOff;

	void Start () {
		
		mimicPos.transform.position = new Vector2 (mimicTr.position.x - 0.5f, mimicTr.position.y);
		beaverPos.transform.position = new Vector2 (beaverTr.position.x + 0.5f, beaverTr.position.y);
		cupidPos.transform.position = new Vector2 (cupidTr.position.x + 0.7f, cupidTr.position.y - 0.2f);

		// Uses cupidTr's x but the y of cupidPos moved just above, so it must stay after that
		// line.
		cupidOnOff.transform.position = new Vector2 (cupidTr.transform.position.x + 0.8f, cupidPos.transform.position.y + 0.7f);

	}
		
	public  IEnumerator mimicTime(float maxTime){
		
		float time = 0f;

		while (time < maxTime) {
			yield return new WaitForSeconds (1f);

			time++;

			// With maxTime 4 the bar reads 0.25, 0.5, 0.75 and 1, a second apart.
			minicBar.fillAmount = time / maxTime;
		}

	}

	public IEnumerator beaverTime(float maxTime){

		float time = 0f;

		while (time < maxTime) {
			yield return new WaitForSeconds (1f);

			time++;

			beaverBar.fillAmount = time / maxTime;
		}

	}

	public IEnumerator cupidTime(float maxTime){
		
		float time = 0f;
		
		while (time < maxTime) {
			yield return new WaitForSeconds (1f);
			
			time++;
			
			cupidBar.fillAmount = time / maxTime;
		}
		
	}
}
