using UnityEngine;
using System;

/// <summary>
/// Keeps a downloaded image as a string: PNG bytes in Base64, and back to a Sprite.
/// </summary>
public static class ConvertImg
{
	public static string convTex2DToStr(Texture2D pTexture)
	{
		return Convert.ToBase64String(pTexture.EncodeToPNG());
	}

	public static Sprite convStrToSprite(string pStr)
	{
		Texture2D texture = new Texture2D(1, 1);
		texture.LoadImage(Convert.FromBase64String(pStr));
		return Sprite.Create(texture, new Rect(0, 0, texture.width, texture.height), new Vector2(0.5f, 0.5f));
	}
}
