/*
 * Holds the scene references for each level. On Awake it publishes the instance as LMinstance and
 * activates only the level whose index equals the saved "Level" preference. A saved index outside
 * LevelDetail leaves every level inactive.
 */
using UnityEngine;

[System.Serializable]
public class LevelProperty {

	public GameObject Level;
	public GameObject[] CarInstaPoint;
	public GameObject LevelPath;
	public GameObject WrongWayPath;
	public GameObject GameOverCollider;

	public GameObject MinimapCamPos;
	public float MinimapOrthoSize;



}



public class LevelManager : MonoBehaviour {

	public static LevelManager LMinstance;
	public LevelProperty[] LevelDetail;



	void Awake()
	{
		LMinstance = this;
		LevelSetup ();
	}

	public void LevelSetup()
	{
		for (int i = 0; i < LevelDetail.Length; i++) {
			if (i == PlayerPrefs.GetInt ("Level")) {

				LevelDetail [i].Level.SetActive (true);
			} else {
				LevelDetail [i].Level.SetActive (false);
			}

		}




	}




}
