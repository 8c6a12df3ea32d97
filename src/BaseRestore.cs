/// <summary>
/// BaseRestore : 오브젝트 풀에서 스스로 Restore하기위한 기능을 가진 객체의 부모
/// </summary>
using UnityEngine;

public class BaseRestore : MonoBehaviour
{
    public void SetRestoreTime(float time)
    {
        CancelInvoke();
        Invoke("Restore", time);
    }

    public void Restore()
    {
        ObjectPool.Instance.Restore(gameObject);
    }
}
