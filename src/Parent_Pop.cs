/*
 * Base of the popups; MoveToBottom closes the top open popup through Popup_Manager, and subclasses
 * extend it.
 */
using UnityEngine;

public class Parent_Pop : MonoBehaviour
{
    public virtual void MoveToBottom()
    {
        Popup_Manager.INSTANCE.Popup_Pop();
    }
}
