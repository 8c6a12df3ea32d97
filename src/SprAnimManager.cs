/*
 * Play only moves this AnimatorRestore object to the given world position.
 */
using UnityEngine;

public class SprAnimManager : AnimatorRestore
{
    public void Play(Vector3 pos)
    {
        transform.position = pos;
    }
}
