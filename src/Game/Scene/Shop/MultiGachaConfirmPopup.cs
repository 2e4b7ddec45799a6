/*
 * Empty popup component: SetGacha takes the needed and held counts but does nothing with them.
 */
using UnityEngine;

namespace Game.Scene.Shop
{
	public class MultiGachaConfirmPopup : MonoBehaviour
	{
	
		public  MultiGachaConfirmPopup ()
		{
		}
		
		public void Start()
		{

		}
		
		public void SetGacha(  int need, int have )
		{

		}

	}
}
