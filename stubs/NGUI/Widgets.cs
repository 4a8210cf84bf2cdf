// Stand-in for NGUI's widgets: only the members that the scripts use. A button press is the
// button's function name sent to its target by SendMessage.
using UnityEngine;

public class UISprite : MonoBehaviour
{
	public float alpha = 1f;
	public Color color = Color.white;
	public string spriteName = "";
}

public class UISlicedSprite : UISprite { }

public class UITexture : MonoBehaviour { }
