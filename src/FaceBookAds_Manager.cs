/*
 * Empty component; its Facebook ads region declares no members.
 */
using UnityEngine;

public class FaceBookAds_Manager : MonoBehaviour
{
    #region 페이스북 광고
    #endregion
}
