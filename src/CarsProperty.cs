/*
 * Plain per-car data with no behavior: stats, name, number, wheel objects and 25 wheelPurchase
 * slots.
 */
using UnityEngine;
using UnityEngine.UI;

public class CarsProperty : MonoBehaviour
{


	public int Speed;
	public int Gear;
	public int Torque;
	public int Handling;
	public string WheelType;
	public GameObject[] wheels;
	public string Carname;
	public int CarNumber;
	public int [] wheelPurchase = new int[25];

  

}
