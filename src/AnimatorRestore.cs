/// <summary>
/// AnimatorRestore : Animator애니메이션이 끝나면 스스로 Restore하는 객체
/// </summary>
using UnityEngine;

/// <summary>
/// Replays the Animator's current state from its start when enabled, then returns itself to the
/// pool once that state's length has elapsed.
/// </summary>
public class AnimatorRestore : BaseRestore
{
    private Animator m_Animator;
    private AnimatorStateInfo m_AnimStateInfo;
    void Awake()
    {
        m_Animator = this.transform.GetComponent<Animator>();
    }

    public void OnEnable()
    {
        // Reads layer 0 before replaying, so the state that is restarted and the Restore delay
        // both come from the state active at enable time.
        this.m_AnimStateInfo = this.m_Animator.GetCurrentAnimatorStateInfo(0);
        this.m_Animator.Play(this.m_AnimStateInfo.shortNameHash, -1, 0.0f);
        // The length is in seconds, e.g. a 1.5 s clip calls Restore 1.5 s after enabling.
        Invoke("Restore", m_AnimStateInfo.length);
    }
}
