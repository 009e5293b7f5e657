/*
 * Keeps one wheel plate visible, chosen at start from the saved index and changed later through
 * Enableselected.
 */
using UnityEngine;
using UnityEngine.UI;

public class CarWheelPlateScript : MonoBehaviour
{
    public GameObject[] plates;
    public int wheelStyle;
	public void Start()
	{
		// GetInt returns 0 for an unsaved key, so the first plate shows by default.
		wheelStyle = PlayerPrefs.GetInt("WheelNo");
		Disableallplates();
        plates[wheelStyle].SetActive(true);
	}
	public void Disableallplates()
	{
		for(int i =0; i< plates.Length; i++)
		{
			plates[i].SetActive(false);
		} 
	}
 

	public void Enableselected(int i)
	{
        Disableallplates();
		plates[i].SetActive(true);
	}
}
