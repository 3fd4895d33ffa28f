/*
 * Holds head accessory objects. HideAll deactivates the eight GameObjects and leaves the crown and
 * rubberDuck Transforms untouched.
 */
using UnityEngine;

public class HeadAccessories : MonoBehaviour
{
	public GameObject helmet;

	public GameObject eyeMask;

	public GameObject imaginaryFood;

	public GameObject rainDrops;

	public GameObject stormtrooperHelmet;

	public GameObject owl;

	public GameObject kewi;

	public GameObject vampireHatAndCape;

	public Transform crown;

	public Transform rubberDuck;

	public void HideAll()
	{
		helmet.SetActive(value: false);
		eyeMask.SetActive(value: false);
		imaginaryFood.SetActive(value: false);
		rainDrops.SetActive(value: false);
		stormtrooperHelmet.SetActive(value: false);
		owl.SetActive(value: false);
		kewi.SetActive(value: false);
		vampireHatAndCape.SetActive(value: false);
	}
}
