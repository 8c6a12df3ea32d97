// Stand-in for NGUI's label widget: its text, colour and font size.
using UnityEngine;

public class UILabel : MonoBehaviour
{
    public string text = "";
    public Color color = Color.white;
    public int fontSize = 16;
}
