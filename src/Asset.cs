/*
 * Plain holder pairing a loaded Unity object with its name and resource type.
 */
using System;

using UnityEngine;
public class Asset {
    public UnityEngine.Object MainAsset { get; set; }
    public string Name { get; set; }
    public ResourceType Type { get; set; }
}
