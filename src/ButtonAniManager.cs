/*
 * Init rebinds the Animator on the same object; without one there, GetComponent returns null and
 * Init throws.
 */
using UnityEngine;

public class ButtonAniManager : MonoBehaviour
{
    public void Init()
    {
        GetComponent<Animator>().Rebind();
    }
}
