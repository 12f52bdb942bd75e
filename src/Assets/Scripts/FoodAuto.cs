/*
 * Runs an endless cycle: each round reads a saved level, fills an image over the matching seconds,
 * then empties it and calls FoodThrow if the shared Prefs switch is on.
 */
using UnityEngine;
using System.Collections;
using CodeStage.AntiCheat.ObscuredTypes;
using UnityEngine.UI;

public class FoodAuto : MonoBehaviour {
	public Image foodAutoFilled;
	Prefs PF;

	//stage i 오토밥 상태일 때 소모시간
	ObscuredFloat[] arrFoodAuto = { 30, 30, 29, 28, 27, 26, 25, 24, 23, 22, 21, 20, 19, 18, 17, 16, 15 };

	void Start () {
		PF = GameObject.Find("PlayerPrefs").GetComponent<Prefs> ();

		StartCoroutine (FoodAutoCoroutine ());

		arrFoodAuto = new ObscuredFloat[]{ 30, 30, 29, 28, 27, 26, 25, 24, 23, 22, 21, 20, 19, 18, 17, 16, 15 };
	}


	private IEnumerator FoodAutoCoroutine(){
		

		while (true) {

				ObscuredInt price = ObscuredPrefs.GetInt ("foodAutoPRICE", 0);
				float time = 0f;
				// The saved value indexes this 17-entry table, so must be 0 to 16; level 3 gives
				// 28 minus foodAutoMinus.
				ObscuredFloat autoTime = arrFoodAuto[price] - PF.foodAutoMinus;

				while(time <= autoTime){
					
					yield return new WaitForSeconds (1f);
					
					time++;
					
					foodAutoFilled.fillAmount = time / autoTime;
				}


				foodAutoFilled.fillAmount = 0f;
		if (PF.isFoodAutoOnOff) {
			PF.FD.FoodThrow ();
		}

			}
		
	}
}
