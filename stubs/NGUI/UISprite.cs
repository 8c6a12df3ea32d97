// Stand-in for NGUI's sprite widget: the name of the atlas sprite it shows.
using UnityEngine;

public class UISprite : MonoBehaviour
{
    public string spriteName = "";
}
