/*
 * Static helpers: child lookup by name, sprite-to-texture copying, sibling reordering, screen size
 * from UI anchors, and the ad cooldown check used by DordevelAds.
 */
using UnityEngine;


public class SFun {
	public static GameObject getChildGameObject(GameObject fromGameObject, string withName) {
		// The object itself and inactive children are included, the first name match wins, and
		// null is returned when nothing matches.
		Transform[] ts = fromGameObject.transform.GetComponentsInChildren<Transform>(true);
		foreach (Transform t in ts) if (t.gameObject.name == withName) return t.gameObject;
		return null;
	}

	public static Texture2D textureFromSprite(Sprite sprite) {
		// A sprite the size of its whole texture gets the shared texture back.
		if (sprite.rect.width != sprite.texture.width || sprite.rect.height != sprite.texture.height) {
			Texture2D newTexture = new Texture2D((int)sprite.rect.width, (int)sprite.rect.height);
			Color[] newColors = sprite.texture.GetPixels((int)sprite.textureRect.x, 
			                                             (int)sprite.textureRect.y, 
			                                             (int)sprite.textureRect.width, 
			                                             (int)sprite.textureRect.height);
			newTexture.SetPixels(newColors);
			newTexture.Apply();
			return newTexture;
		} else return sprite.texture;
	}
	
	public static void moveInHierarchy(int delta, GameObject go) {
		// E.g. sibling index 2 with delta -1 becomes 1.
		int newIndex = go.transform.GetSiblingIndex() + delta;
		go.transform.SetSiblingIndex (newIndex);
	}
	
	public static Vector2 getSizeGameObject (GameObject go) {
		// Only the anchor span counts, so anchors 0.25–0.75 on a 1080-pixel-wide screen give 540.
		float width = Screen.width * (go.GetComponent<RectTransform>().anchorMax.x - go.GetComponent<RectTransform>().anchorMin.x);
		float height = Screen.height * (go.GetComponent<RectTransform>().anchorMax.y - go.GetComponent<RectTransform>().anchorMin.y);	
		return (new Vector2 (width, height));
	}
	

	public static bool checkRenvanexAdShow()
	{
		System.DateTime systemTime = System.DateTime.Now;
		// A missing key reads as an empty string, so an ad is allowed when no show time was ever
		// stored.
		if (PlayerPrefs.GetString("wazzad_showtime").Equals(string.Empty))
		{
			return true;
		}
		// The stored text must be the Int64 produced by DateTime.ToBinary, and other text makes
		// ToInt64 throw.
		long showTime = System.Convert.ToInt64(PlayerPrefs.GetString("wazzad_showtime"));
		System.DateTime dateTime = System.DateTime.FromBinary (showTime);
		System.TimeSpan timeDif = systemTime.Subtract(dateTime);
		// Truncated to whole minutes, so 5 min 59 s gives 5 and returns false, while 6 min returns
		// true.
		long timeInterval = (long)timeDif.TotalMinutes;
		if (timeInterval > 5)
		{
			return true;
		}
		return false;
	}
}
