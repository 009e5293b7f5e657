/*
 * Drives a nitro gauge image. Decrease drains 0.005 per call and stops any refill, and
 * InvokeRepeater makes AutoIncrease add 0.005 every 2 s until a fill of 0.98 snaps to full.
 */
using UnityEngine;
using UnityEngine.UI;
using RGSK;

public class NitroController : MonoBehaviour {

    public Image Nitro;
    public GameObject[] boost;

    public void Decrease(){

        CancelInvoke ("AutoIncrease");
        Nitro.fillAmount -= 0.005f;

    }

    public void AutoIncrease()
    {
         if (Nitro.fillAmount >= 0.98) {
             Nitro.fillAmount = 1;
            CancelInvoke("AutoIncrease");

            } else {
            Nitro.fillAmount += 0.005f;
        }
     
	}

    public void InvokeRepeater()
    {
        InvokeRepeating ("AutoIncrease", .1f, 2f);

    }
}
