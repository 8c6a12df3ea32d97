/*
 * Shows or hides a loading overlay through a static Instance, picking one of two indicator objects
 * by LoadingType.
 */
using UnityEngine;

public class Loading : MonoBehaviour
{
    public static Loading Instance;

    public GameObject root;
    public bool m_isShow;

    public GameObject loading1;
    public GameObject loading2;

    public void Awake()
    {
        // Each Awake overwrites Instance, so the last Loading to wake is the one callers reach.
        Instance = this;
    }

    public void Start()
    {
        // With m_isShow false at start, the overlay root starts hidden; when true, root is left in
        // whatever state the scene has.
        if (!m_isShow)
        {
            root.SetActive(m_isShow);
        }
    }

    public void SetShow(bool v, LoadingType type = LoadingType.Circle)
    {
        // Hiding only switches off root, so loading1 and loading2 keep their last states until the
        // next show picks one.
        root.SetActive(v);
        this.m_isShow = v;

        if(v == true)
        {
            if(type == LoadingType.Circle)
            {
                this.loading1.SetActive(true);
                this.loading2.SetActive(false);
            }
            else if(type == LoadingType.Icon)
            {
                this.loading1.SetActive(false);
                this.loading2.SetActive(true);
            }
        }
    }
}
