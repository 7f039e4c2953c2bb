using UnityEngine;
using System;
using System.Collections;
using System.Collections.Generic;

public sealed class SpriteLoader
{
	static Dictionary<string, Sprite> spriteList = new Dictionary<string, Sprite>();

	public static IEnumerator Loadimage(string imgUrl, Action<Sprite> OnLoad) {
		Sprite targetSprite;
		if (spriteList.TryGetValue(imgUrl, out targetSprite)) {
			OnLoad(targetSprite);
			yield break;
		}	
		Texture2D imgTexture = new Texture2D(4, 4, TextureFormat.DXT1, false);
		WWW www = new WWW(imgUrl); 
		yield return www;
		
		if (www.error != null) {
			www.Dispose();
			yield break;
		}	
		// Replaces the placeholder texture created above.
		imgTexture = www.textureNonReadable;
		Sprite imgSprite = Sprite.Create(imgTexture, new Rect(0, 0, imgTexture.width, imgTexture.height), new Vector2(0.5f, 0.5f));
		// Set, not added: a concurrent load of the same URL may have finished first.
		spriteList[imgUrl] = imgSprite;
		OnLoad (imgSprite);
		www.Dispose();
	}
}
