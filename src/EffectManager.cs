/*
 * Spawns the game's visual effects on request: each public method takes an instance of one prefab
 * from ObjectPool, parented under the match manager's GameField, and starts it at a given
 * position, color or variant index. Awake publishes the component as the static Instance, and
 * Start caches MatchManager.Instance and registers the default effect with the pool, so effect
 * calls are only valid after Start has run. Most methods start the effect and return nothing,
 * while a few return the pooled object so the caller can drive it. Colors come either from inline
 * tables or from GetColor.
 */
using UnityEngine;
using DG.Tweening;

public class EffectManager : MonoBehaviour
{
    /// <summary>
    /// Set in Awake with no check for an existing instance, so the last EffectManager to wake is
    /// the one callers reach.
    /// </summary>
    public static EffectManager Instance;
    /// <summary>
    /// Cached in Start; every spawn method dereferences its GameField, so calling one before Start
    /// throws a null reference.
    /// </summary>
    MatchManager matchMgr;

    /// <summary>
    /// Prefab references assigned in the inspector; each is handed to ObjectPool as the key for the
    /// instance it returns.
    /// </summary>
    public GameObject PF_DefaultEffect;
    public GameObject PF_DefaultPiece;
    public GameObject PF_NormalEffect;
    public GameObject PF_BombEffect;
    public GameObject PF_BombBigEffect;
    public GameObject PF_SpiralEffect;
    public GameObject PF_DonutEffect;
    public GameObject PF_TimeBombEffect;
    public GameObject PF_TimeBombEffect2;
    public GameObject PF_CashItemEffect;
    public GameObject PF_LightningEffect;
    public GameObject PF_LightningEffect2;
    public GameObject PF_SmokeEffect;
    public GameObject PF_ButterflyEffect;
    public GameObject PF_RainBowX2Effect;
    public GameObject PF_ChameleonEffect;
    public GameObject PF_WaferEffect;
    public GameObject PF_WaferEffect2;
    public GameObject PF_BreadEffect;
    public GameObject PF_BreadEffect2;
    public GameObject PF_LollyCageEffect;
    public GameObject PF_LollyCageEffect2;
    public GameObject PF_IceCageEffect;
    public GameObject PF_IceCreamEffect;
    public GameObject PF_CakeEffect;
    public GameObject PF_JamEffect;
    public GameObject PF_CrackerEffect;
    public GameObject PF_BottleEffect;
    public GameObject PF_BottleEffect2;
    public GameObject PF_BottleEffect3;
    public GameObject PF_BottleShine;
    public GameObject PF_MagicColorEffect;
    public GameObject PF_S_TreeEffect;
    public GameObject PF_JewelTreeEffect;
    public GameObject PF_SteleHideEffect;
    public GameObject PF_LineEffect;
    public GameObject PF_BigShotEffect;
    public GameObject PF_ItemChangeEffect;
    public GameObject PF_SignEffect;
    public GameObject PF_BigBrustEffect;

    void Awake()
    {
        Instance = this;
    }
    void Start()
    {
        matchMgr = MatchManager.Instance;
        // Only the default effect gets an explicit CreatePool call, with a count of 50; the other
        // prefabs go to GetObject without one in this class.
        ObjectPool.Instance.CreatePool(PF_DefaultEffect, 50);
    }

    public void SwitchEffect(Vector3 pos)
    {
        // Parenting under GameField keeps the effect in the board's hierarchy; ItemEffect then
        // positions itself and returns to the pool on its own timer.
        ItemEffect itemEffect = ObjectPool.Instance.GetObject<ItemEffect>(PF_DefaultEffect, matchMgr.GameField.transform);
        itemEffect.SwitchEffect(pos);
    }

    /// <summary>
    /// Plays two layers at the same spot: the ItemEffect powder tinted by color, and a
    /// PF_DefaultPiece particle whose variant index is the color's enum value minus one, so an
    /// underlying value of 3 selects index 2.
    /// </summary>
    public void BrustEffect(Vector3 pos, ColorType color)
    {
        ItemEffect itemEffect = ObjectPool.Instance.GetObject<ItemEffect>(PF_DefaultEffect, matchMgr.GameField.transform);
        itemEffect.BrustEffect(pos, color);

        ParticleManager particle = ObjectPool.Instance.GetObject<ParticleManager>(PF_DefaultPiece, matchMgr.GameField.transform);
        particle.Play(pos, (int)color - 1, -2f);
    }

    /// <summary>
    /// Same two layers as BrustEffect, but the second particle comes from PF_NormalEffect instead
    /// of PF_DefaultPiece.
    /// </summary>
    public void BrustEffect_NormalPiece(Vector3 pos, ColorType color)
    {
        ItemEffect itemEffect = ObjectPool.Instance.GetObject<ItemEffect>(PF_DefaultEffect, matchMgr.GameField.transform);
        itemEffect.BrustEffect(pos, color);

        ParticleManager particle = ObjectPool.Instance.GetObject<ParticleManager>(PF_NormalEffect, matchMgr.GameField.transform);
        particle.Play(pos, (int)color - 1, -2f);
    }

    /// <summary>
    /// Only the powder layer from ItemEffect.BrustEffect, with no second particle.
    /// </summary>
    public void BrustEffet_NotPiece(Vector3 pos, ColorType color)
    {
        ItemEffect itemEffect = ObjectPool.Instance.GetObject<ItemEffect>(PF_DefaultEffect, matchMgr.GameField.transform);
        itemEffect.BrustEffect(pos, color);
    }

    public void BombEffect(Vector3 pos, ColorType color)
    {
        ParticleManager particle = ObjectPool.Instance.GetObject<ParticleManager>(PF_BombEffect, matchMgr.GameField.transform);

        // Tints the bomb with a softened palette that differs from GetColor; None and any unlisted
        // value stay white, and unlisted values also log an error.
        Color col = Color.white;
        switch (color)
        {
            case ColorType.None:
                col = Color.white;
                break;
            case ColorType.RED:
                col = new Color32(250, 100, 100, 255);
                break;
            case ColorType.YELLOW:
                col = new Color32(200, 200, 50, 255);
                break;
            case ColorType.GREEN:
                col = new Color32(100, 250, 100, 255);
                break;
            case ColorType.BLUE:
                col = new Color32(100, 100, 250, 255);
                break;
            case ColorType.PURPLE:
                col = new Color32(150, 100, 200, 255);
                break;
            case ColorType.ORANGE:
                col = new Color32(250, 150, 50, 255);
                break;
            default:
                Debug.LogError("여기를 타는건 문제 있음!!");
                break;
        }

        // This Play overload takes a Color instead of an index, so PF_BombEffect is recolored
        // rather than switched to a variant.
        particle.Play(pos, col, -2f);
    }

    public void BombBigEffect(Vector3 pos)
    {
        ParticleManager particle = ObjectPool.Instance.GetObject<ParticleManager>(PF_BombBigEffect, matchMgr.GameField.transform);
        particle.Play(pos, 0, -2f);
    }

    public void SpiralEffect(Vector3 pos)
    {
        ParticleManager particle = ObjectPool.Instance.GetObject<ParticleManager>(PF_SpiralEffect, matchMgr.GameField.transform);
        particle.Play(pos, 0, -2f);
    }

    public void DonutEffect(Vector3 pos)
    {
        ParticleManager particle = ObjectPool.Instance.GetObject<ParticleManager>(PF_DonutEffect, matchMgr.GameField.transform);
        particle.Play(pos, 0, -2f);
    }
    
    /// <summary>
    /// Combines an indexed variant from PF_TimeBombEffect, chosen by the color's enum value minus
    /// one, with a second particle tinted by the same softened palette as BombEffect.
    /// </summary>
    public void TimeBombEffect(Vector3 pos, ColorType color)
    {
        ParticleManager particle = ObjectPool.Instance.GetObject<ParticleManager>(PF_TimeBombEffect, matchMgr.GameField.transform);
        particle.Play(pos, (int)color - 1, -2f);

        ParticleManager particle2 = ObjectPool.Instance.GetObject<ParticleManager>(PF_TimeBombEffect2, matchMgr.GameField.transform);
        
        Color col = Color.white;
        switch (color)
        {
            case ColorType.None:
                break;
            case ColorType.RED:
                col = new Color32(250, 100, 100, 255);
                break;
            case ColorType.YELLOW:
                col = new Color32(200, 200, 50, 255);
                break;
            case ColorType.GREEN:
                col = new Color32(100, 250, 100, 255);
                break;
            case ColorType.BLUE:
                col = new Color32(100, 100, 250, 255);
                break;
            case ColorType.PURPLE:
                col = new Color32(150, 100, 200, 255);
                break;
            case ColorType.ORANGE:
                col = new Color32(250, 150, 50, 255);
                break;
            default:
                Debug.LogError("여기를 타는건 문제 있음!!");
                break;
        }

        particle2.Play(pos, col, -2f);
    }

    /// <summary>
    /// Returns the pooled effect without playing it; the caller has to start it.
    /// </summary>
    public RainbowEffect GetLightningEffect()
    {
        return ObjectPool.Instance.GetObject<RainbowEffect>(PF_LightningEffect, matchMgr.GameField.transform);
    }

    public ParticleManager GetLightningEffect2()
    {
        return ObjectPool.Instance.GetObject<ParticleManager>(PF_LightningEffect2, matchMgr.GameField.transform);
    }

    public void CashItemEffect(Vector3 pos)
    {
        ParticleManager particle = ObjectPool.Instance.GetObject<ParticleManager>(PF_CashItemEffect, matchMgr.GameField.transform);
        particle.Play(pos, 0, -2f);
    }

    public void SmokeEffect(Vector3 pos)
    {
        ParticleManager particle = ObjectPool.Instance.GetObject<ParticleManager>(PF_SmokeEffect, matchMgr.GameField.transform);
        particle.Play(pos, 0, -2f);
    }

    /// <summary>
    /// The particle starts at the origin, then is reparented under parent with its local position
    /// zeroed, so it sits on and follows that transform instead of staying under GameField.
    /// </summary>
    public void ButterflyEffect(Transform parent, ColorType color)
    {
        ParticleManager particle = ObjectPool.Instance.GetObject<ParticleManager>(PF_ButterflyEffect, matchMgr.GameField.transform);
        particle.Play(Vector3.zero, GetColor(color), -2f);
        particle.transform.parent = parent;
        particle.transform.localPosition = Vector3.zero;
    }

    public void RainbowX2Effect(Vector3 pos)
    {
        ParticleManager particle = ObjectPool.Instance.GetObject<ParticleManager>(PF_RainBowX2Effect, matchMgr.GameField.transform);
        particle.Play(pos, 0, -2f);
    }

    public void ChameleonEffect(Vector3 pos)
    {
        SprAnimManager effect = ObjectPool.Instance.GetObject<SprAnimManager>(PF_ChameleonEffect, matchMgr.GameField.transform);
        effect.Play(pos);
    }

    /// <summary>
    /// The index goes straight through to pick the prefab's variant; nothing here checks its range,
    /// so callers must keep it within what the prefab provides.
    /// </summary>
    public void WaferEffect(Vector3 pos, int index)
    {
        ParticleManager particle = ObjectPool.Instance.GetObject<ParticleManager>(PF_WaferEffect, matchMgr.GameField.transform);
        particle.Play(pos, index, -2f);
    }

    public void WaferEffect2(Vector3 pos, int index)
    {
        ParticleManager particle = ObjectPool.Instance.GetObject<ParticleManager>(PF_WaferEffect2, matchMgr.GameField.transform);
        particle.Play(pos, index, -2f);
    }

    public void BreadEffect(Vector3 pos, int index)
    {
        ParticleManager particle = ObjectPool.Instance.GetObject<ParticleManager>(PF_BreadEffect, matchMgr.GameField.transform);
        particle.Play(pos, index, -2f);
    }
    public void BreadEffect2(Vector3 pos, int index)
    {
        ParticleManager particle = ObjectPool.Instance.GetObject<ParticleManager>(PF_BreadEffect2, matchMgr.GameField.transform);
        particle.Play(pos, index, -2f);
    }

    public void LollyCageEffect(Vector3 pos, int index)
    {
        ParticleManager particle = ObjectPool.Instance.GetObject<ParticleManager>(PF_LollyCageEffect, matchMgr.GameField.transform);
        particle.Play(pos, index, -2f);
    }

    public void LollyCageEffect2(Vector3 pos, int index)
    {
        ParticleManager particle = ObjectPool.Instance.GetObject<ParticleManager>(PF_LollyCageEffect2, matchMgr.GameField.transform);
        particle.Play(pos, index, -2f);
    }

    public void IceCageEffect(Vector3 pos, int index)
    {
        ParticleManager particle = ObjectPool.Instance.GetObject<ParticleManager>(PF_IceCageEffect, matchMgr.GameField.transform);
        particle.Play(pos, index, -2f);
    }
    public void IceCreamEffect(Vector3 pos, int index)
    {
        ParticleManager particle = ObjectPool.Instance.GetObject<ParticleManager>(PF_IceCreamEffect, matchMgr.GameField.transform);
        particle.Play(pos, index, -2f);
    }

    public void CakeEffect(Vector3 pos, int index)
    {
        ParticleManager particle = ObjectPool.Instance.GetObject<ParticleManager>(PF_CakeEffect, matchMgr.GameField.transform);
        particle.Play(pos, index, -2f);
    }

    public void JamEffect(Vector3 pos)
    {
        ParticleManager particle = ObjectPool.Instance.GetObject<ParticleManager>(PF_JamEffect, matchMgr.GameField.transform);
        particle.Play(pos, 0, -2f);
    }

    public void CrackerEffect(Vector3 pos, int index)
    {
        ParticleManager particle = ObjectPool.Instance.GetObject<ParticleManager>(PF_CrackerEffect, matchMgr.GameField.transform);
        particle.Play(pos, index, -2f);
    }

    public void BottleEffect(Vector3 pos, int index)
    {
        ParticleManager particle = ObjectPool.Instance.GetObject<ParticleManager>(PF_BottleEffect, matchMgr.GameField.transform);
        particle.Play(pos, index, -2f);
    }

    public void BottleEffect2(Vector3 pos, int index)
    {
        ParticleManager particle = ObjectPool.Instance.GetObject<ParticleManager>(PF_BottleEffect2, matchMgr.GameField.transform);
        particle.Play(pos, index, -2f);
    }

    public void BottleEffect3(Vector3 pos, int index)
    {
        ParticleManager particle = ObjectPool.Instance.GetObject<ParticleManager>(PF_BottleEffect3, matchMgr.GameField.transform);
        particle.Play(pos, index, -2f);
    }

    /// <summary>
    /// Tinted with GetColor and returned so the caller keeps a handle on the shine after it starts.
    /// </summary>
    public ParticleManager BottleShine(Vector3 pos, ColorType color)
    {
        ParticleManager particle = ObjectPool.Instance.GetObject<ParticleManager>(PF_BottleShine, matchMgr.GameField.transform);
        particle.Play(pos, GetColor(color), -2f);

        return particle;
    }

    public void MagicColorEffect(Vector3 pos)
    {
        ParticleManager particle = ObjectPool.Instance.GetObject<ParticleManager>(PF_MagicColorEffect, matchMgr.GameField.transform);
        particle.Play(pos, 0, -2f);
    }

    public void S_TreeEffect(Vector3 pos)
    {
        ParticleManager particle = ObjectPool.Instance.GetObject<ParticleManager>(PF_S_TreeEffect, matchMgr.GameField.transform);
        particle.Play(pos, 0, -2f);
    }

    public void JewelTreeEffect(Vector3 pos)
    {
        ParticleManager particle = ObjectPool.Instance.GetObject<ParticleManager>(PF_JewelTreeEffect, matchMgr.GameField.transform);
        particle.Play(pos, 0, -2f);
    }

    public void SteleHideEffect(Vector3 pos, int index)
    {
        ParticleManager particle = ObjectPool.Instance.GetObject<ParticleManager>(PF_SteleHideEffect, matchMgr.GameField.transform);
        particle.Play(pos, index, -2f);
    }

    /// <summary>
    /// Like the lightning getters, hands back an unplayed pooled LineEffect for the caller to
    /// configure.
    /// </summary>
    public LineEffect GetLineEffect()
    {
        return ObjectPool.Instance.GetObject<LineEffect>(PF_LineEffect, matchMgr.GameField.transform);
    }

    public void BigShotEffect(Vector3 pos)
    {
        ParticleManager particle = ObjectPool.Instance.GetObject<ParticleManager>(PF_BigShotEffect, matchMgr.GameField.transform);
        particle.Play(pos, 0, -2f);
    }

    public void ItemChangeEffect(Vector3 pos)
    {
        ParticleManager particle = ObjectPool.Instance.GetObject<ParticleManager>(PF_ItemChangeEffect, matchMgr.GameField.transform);
        particle.Play(pos, 0, -2f);
    }

    /// <summary>
    /// Takes no position: SignEffect.Play receives the target SpriteRenderer along with the
    /// brightness and time values.
    /// </summary>
    public void SignEffect(SpriteRenderer spr, float brightness, float time)
    {
        SignEffect signEffect = ObjectPool.Instance.GetObject<SignEffect>(PF_SignEffect, matchMgr.GameField.transform);
        signEffect.Play(spr, brightness, time);
    }

    public void BigBrustEffect(Vector3 pos)
    {
        ParticleManager particle = ObjectPool.Instance.GetObject<ParticleManager>(PF_BigBrustEffect, matchMgr.GameField.transform);
        particle.Play(pos, 0, -2f);
    }
    
    /// <summary>
    /// Palette used by ButterflyEffect and BottleShine; None keeps white, and values outside the
    /// listed colors log an error and also return white. For example, GREEN yields (89, 223, 40,
    /// 255).
    /// </summary>
    public Color32 GetColor(ColorType color)
    {
        Color32 col = Color.white;
        switch (color)
        {
            case ColorType.None:
                break;
            case ColorType.RED:
                col = new Color32(253, 98, 101, 255);
                break;
            case ColorType.YELLOW:
                col = new Color32(250, 209, 36, 255);
                break;
            case ColorType.GREEN:
                col = new Color32(89, 223, 40, 255);
                break;
            case ColorType.BLUE:
                col = new Color32(0, 185, 227, 255);
                break;
            case ColorType.PURPLE:
                col = new Color32(243, 97, 239, 255);
                break;
            case ColorType.ORANGE:
                col = new Color32(255, 167, 9, 255);
                break;
            default:
                Debug.LogError("여기를 타는건 문제 있음!!");
                break;
        }

        return col;
    }
}
