/*
 * Loops three dots as a waiting indicator while the animation flag is on: every 25 frames one more
 * dot appears, and on the fourth step all three are hidden.
 */
using UnityEngine;

namespace Game.Scene.Common
{
	public class CommunicationAnimation : MonoBehaviour {
		public UILabel lblDot1;
		public UILabel lblDot2;
		public UILabel lblDot3;
		
		/// <summary>
		/// Current step from 1 to 4; 0 before the first step.
		/// </summary>
		private int stepIndex;
		private int waitTimeCounter;

		private bool animation;

		public CommunicationAnimation()
		{
			this.stepIndex = 0;
			this.waitTimeCounter = 0;
			this.animation = false;
		}

		public void Start()
		{
			this.lblDot1.gameObject.SetActive(false);
			this.lblDot2.gameObject.SetActive(false);
			this.lblDot3.gameObject.SetActive(false);
		}

		public void Update()
		{
			if(this.animation)
			{
				waitTimeCounter++;
				// Counted in frames, not seconds, so the speed depends on frame rate; a full cycle
				// is 4 x 25 = 100 frames.
				if(waitTimeCounter >= 25)
				{
					waitTimeCounter = 0;
					stepIndex++;
					// After step 4 it wraps to 1, so the cycle runs dot 1, dot 2, dot 3, then all
					// hidden.
					if(stepIndex >= 5)
					{
						stepIndex = 1;
					}
					switch(stepIndex)
					{
					case 1:
						this.lblDot1.gameObject.SetActive(true);
						break;
					case 2:
						this.lblDot2.gameObject.SetActive(true);
						break;
					case 3:
						this.lblDot3.gameObject.SetActive(true);
						break;
					case 4:
						this.lblDot1.gameObject.SetActive(false);
						this.lblDot2.gameObject.SetActive(false);
						this.lblDot3.gameObject.SetActive(false);
						break;
					default:
						break;
					}
				}
			}
		}
		
		public void StartAnimation()
		{
			this.animation = true;
			this.gameObject.SetActive(true);
		}
		
		public void StopAnimation()
		{
			// Counters are left unchanged, so a later StartAnimation resumes from the current
			// step.
			this.animation = false;
			this.gameObject.SetActive(false);
		}
	}
}
