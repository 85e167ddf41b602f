// Stand-in for the Unity engine's UI: images and texts, with only what the game calls.
namespace UnityEngine.UI;

public class Image : Behaviour {

	public Sprite overrideSprite;
}

public class Text : Behaviour {

	public string text;
	public int resizeTextMaxSize;
	public bool resizeTextForBestFit;
	public HorizontalWrapMode horizontalOverflow;
}
