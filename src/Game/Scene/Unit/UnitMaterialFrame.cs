/*
 * Sends a click on a material slot to whichever of three screens is found first, in the order
 * enhance, compose, limit break, passing frameIndex so that screen knows which material frame was
 * chosen.
 */
using UnityEngine;
using Game.Scene.Common;

namespace Game.Scene.Unit
{
	public class UnitMaterialFrame : MonoBehaviour
	{
	    public int frameIndex = 0;
	    void Start()
	    {
	    }
	    public void FrameOnClicked()
	    {
	        GameObject viewObj = GameObject.Find("unitEnhance");
	        if (viewObj == null)
	        {
	            viewObj = GameObject.Find("unitCompose");
	            if (viewObj == null)
	            {
	                viewObj = GameObject.Find("unitLimitBreak");
	                viewObj.GetComponent<UnitLimitBreak>().UnitMaterialFrameOnClicked(frameIndex);
	            }
	            else
	            {
	                viewObj.GetComponent<UnitCompose>().UnitMaterialFrameOnClicked(frameIndex);
	            }
	        }
	        else
	        {
	            viewObj.GetComponent<UnitEnhance>().UnitMaterialFrameOnClicked(frameIndex);
	        }
	    }
	}
}
