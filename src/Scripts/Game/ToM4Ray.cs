/*
 * Makes the ToM4 image clickable on start once Putboard is saved.
 */
using UnityEngine;
using UnityEngine.UI;

public class ToM4Ray : MonoBehaviour
{
	public Image ToM4;

	private void Start()
	{
		if (GameDataManager.GetOpreationData("Putboard"))
		{
			this.ToM4.raycastTarget = true;
		}
	}
}
