/*
 * Play runs a coroutine that adds one amount to a sprite's red, green and blue, waits the given
 * seconds, restores the saved colour, then returns this object to ObjectPool.
 */
using System.Collections;
using UnityEngine;

public class SignEffect : MonoBehaviour
{
    public void Play(SpriteRenderer spr, float brightness, float time)
    {
        StartCoroutine(Sign(spr, brightness, time));
    }

    IEnumerator Sign(SpriteRenderer spr, float brightness, float time)
    {
        Color color = spr.color;
        spr.color = new Color(color.r + brightness, color.g + brightness, color.b + brightness, color.a);

        yield return new WaitForSeconds(time);

        spr.color = color;
        ObjectPool.Instance.Restore(gameObject);
    }
}
