/*
 * Empty component; its FCM region declares no members.
 */
using UnityEngine;

public class FCM_Manager : MonoBehaviour
{
    #region FCM
    #endregion
}
