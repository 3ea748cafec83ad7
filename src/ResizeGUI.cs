/*
 * Fits a GUITexture to the current screen. At Start, scale is set to zero so that pixelInset alone
 * sets the size, and the original inset is stored in the image fields. An object named Background
 * is stretched over the whole screen and centred on it. Any other object has its inset rescaled
 * from a 480 by 320 layout.
 */
using System;
using UnityEngine;


[Serializable]
public class ResizeGUI : MonoBehaviour
{
	public int imageWidth;
	public int imageHeight;
	public int imageX;
	public int imageY;
	
	public virtual void Start()
	{
		transform.localScale = Vector3.zero;
		// Remember the original values of the GUI texture
		imageWidth  = (int) guiTexture.pixelInset.width;
		imageHeight = (int) guiTexture.pixelInset.height;
		imageX      = (int) guiTexture.pixelInset.x;
		imageY      = (int) guiTexture.pixelInset.y;
		
		
		
		
		if(name=="Background")
		{
			Rect pixelInset = guiTexture.pixelInset;
			pixelInset.width = Screen.width;
			guiTexture.pixelInset = pixelInset;
			
			pixelInset = guiTexture.pixelInset;
			pixelInset.height = Screen.height;
			guiTexture.pixelInset = pixelInset;
			
			pixelInset = guiTexture.pixelInset;
			pixelInset.x = -Screen.width / 2;
			guiTexture.pixelInset = pixelInset;
			
			pixelInset = guiTexture.pixelInset;
			pixelInset.y = -Screen.height / 2;
			guiTexture.pixelInset = pixelInset;
			
		}
		else 
		{
			Rect pixelInset = guiTexture.pixelInset;
			// With Screen.width 960, an image 100 wide becomes 200. The height keeps the aspect
			// ratio, so a 100 by 50 image becomes 200 by 100, and x and y scale by width/480 and
			// height/320.
			pixelInset.width = Screen.width * imageWidth / 480;
			guiTexture.pixelInset = pixelInset;
			
			pixelInset = guiTexture.pixelInset;
			pixelInset.height = guiTexture.pixelInset.width * imageHeight / imageWidth;
			guiTexture.pixelInset = pixelInset;
			
			pixelInset = guiTexture.pixelInset;
			pixelInset.x = Screen.width * imageX / 480;
			guiTexture.pixelInset = pixelInset;
			
			pixelInset = guiTexture.pixelInset;
			pixelInset.y = Screen.height * imageY / 320;
			guiTexture.pixelInset = pixelInset;
		}
	}
}
