using UnityEngine;
using UnityEngine.UI;

public class CarWheelPlateScript : MonoBehaviour
{
    public GameObject[] plates;
    public int carid;
	public void Start()
	{
		// An unsaved key yields 0, showing the first plate; saved values must index plates.
		carid = PlayerPrefs.GetInt("WheelNo");
		Disableallplates();
        plates[carid].SetActive(true);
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
