/*
 * Data describing one spine asset to load: names and resource type.
 */
using UnityEngine;
using Game.GlobalData;

public class SpineUnit
{
    public string resourceName;
    public string assetResourceName;
    public ResourceType resourceType;
}
