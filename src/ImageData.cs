/*
 * Pairs a code name with an image resource name for the my page image loaders.
 */
using UnityEngine;
using Game.Scene;
using Game.Api.Model.PlayerSignIn;

public class ImageData
{
	public string codeName;
	public string imageResourceName;
	public ImageData(string code_name,string image_resource_name)
	{
		this.codeName = code_name;
		imageResourceName = image_resource_name;
	}
}
