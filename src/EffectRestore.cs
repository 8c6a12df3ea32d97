using UnityEngine;
/// <summary>
/// EffectRestore : 정해진 시간에 Restore을 시키는 범용적으로 쓰이는 기능을 가진 객체
/// </summary>
public class EffectRestore : BaseRestore
{
    public float RestoreTime = 1.0f;
    void OnEnable()
    {
        Invoke("Restore", RestoreTime);
    }
}
