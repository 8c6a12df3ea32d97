/*
 * Checks the pooled effects of EffectManager. Each effect handed out is active and parented under
 * the game field; after its restore time it is inactive again and parented back to ObjectPool,
 * where the next request reuses the same object. Engine.RunUntilIdle moves the game on, and
 * particle playback is checked through the lines written to the console.
 */
using System.Linq;
using UnityEngine;
using Xunit;

public class EffectTests : SceneTest
{
    Transform Field
    {
        get { return MatchManager.Instance.GameField.transform; }
    }

    /// <summary>
    /// Builds the line a playing particle writes, using the stub ToString formats, so a position
    /// prints as (2.0, 3.0, -1.0) and a colour with three decimals.
    /// </summary>
    static string Played(string particle, Vector3 at, Color color)
    {
        return "Particle " + particle + " plays at " + at + " in " + color;
    }

    void AssertBackInPool(GameObject effect)
    {
        Assert.False(effect.activeSelf);
        Assert.Same(ObjectPool.Instance.transform, effect.transform.parent);
    }

    [Fact]
    public void EffectRestoreGoesBackToThePoolAfterItsRestoreTimeAndIsReused()
    {
        GameObject glow = EffectManager.Instance.GetLightningEffect2().gameObject;
        // The glow must still be out after RunUntilIdle(0.8f), so its default restore time is
        // longer than that; the later call without an argument lets it finish.
        Engine.RunUntilIdle(0.8f);
        Assert.True(glow.activeSelf);
        Assert.Same(Field, glow.transform.parent);
        Engine.RunUntilIdle();
        AssertBackInPool(glow);

        var again = EffectManager.Instance.GetLightningEffect2().GetComponent<EffectRestore>();
        Assert.Same(glow, again.gameObject);
        // Shortening the restore time to 0.2 brings the effect back within RunUntilIdle(0.5f).
        again.SetRestoreTime(0.2f);
        Engine.RunUntilIdle(0.5f);
        AssertBackInPool(glow);
    }

    [Fact]
    public void BrustEffectPlaysInTheColourAtThePlaceUnderTheFieldThenReturnsToThePoolForReuse()
    {
        EffectManager.Instance.BrustEffect(new Vector3(2f, 3f, 0f), ColorType.RED);
        // BrustEffect puts two objects under the field. The first is the powder, played at z -1 in
        // the pure red of RED. The second is a piece placed at z -2, of whose six particles only
        // the first plays.
        GameObject[] effects = Enumerable.Range(0, Field.childCount).Select(i => Field.GetChild(i).gameObject).ToArray();
        Assert.Equal(2, effects.Length);
        Assert.All(effects, e => Assert.True(e.activeSelf));
        Assert.Contains(Played("Powder", new Vector3(2f, 3f, -1f), new Color(1f, 0f, 0f)), output.ToString());
        var piece = effects[1].GetComponent<ParticleManager>();
        Assert.Equal(new[] { true, false, false, false, false, false }, piece.m_ListParticle.Select(p => p.isPlaying));
        Assert.Equal(new Vector3(2f, 3f, -2f), piece.transform.position);

        Engine.RunUntilIdle();
        Assert.All(effects, AssertBackInPool);
        EffectManager.Instance.BrustEffect(Vector3.zero, ColorType.GREEN);
        // The second burst takes the same pooled piece back, again as the field's second child.
        Assert.Same(effects[1], Field.GetChild(1).gameObject);
    }

    [Fact]
    public void ChameleonEffectPlaysItsAnimationAtThePlaceAndRestoresWhenItEnds()
    {
        EffectManager.Instance.ChameleonEffect(new Vector3(1f, 2f, 0f));
        GameObject effect = Field.GetChild(0).gameObject;
        Assert.Equal(new Vector3(1f, 2f, 0f), effect.transform.position);
        Assert.Contains("plays Chameleon", output.ToString());
        Engine.RunUntilIdle(0.4f);
        Assert.True(effect.activeSelf);
        Engine.RunUntilIdle();
        AssertBackInPool(effect);
    }

    [Fact]
    public void BombAndTimeBombAndButterflyEffectsTakeTheColourOfTheirColorType()
    {
        EffectManager.Instance.BombEffect(new Vector3(1f, 1f, 0f), ColorType.BLUE);
        // Played converts the Color32 to Color by dividing by 255, so blue prints as 0.392, 0.392,
        // 0.980; ColorType.None gives plain white.
        Assert.Contains(Played("BombEffect", new Vector3(1f, 1f, -2f), new Color32(100, 100, 250, 255)), output.ToString());
        EffectManager.Instance.BombEffect(new Vector3(1f, 1f, 0f), ColorType.None);
        Assert.Contains(Played("BombEffect", new Vector3(1f, 1f, -2f), Color.white), output.ToString());

        EffectManager.Instance.TimeBombEffect(Vector3.zero, ColorType.PURPLE);
        // The time bomb plays two particles: one named after the colour, in white, and
        // TimeBombEffect2 in the colour itself.
        Assert.Contains(Played("PURPLE", new Vector3(0f, 0f, -2f), Color.white), output.ToString());
        Assert.Contains(Played("TimeBombEffect2", new Vector3(0f, 0f, -2f), new Color32(150, 100, 200, 255)), output.ToString());

        Transform piece = scene["Stage5"].transform;
        EffectManager.Instance.ButterflyEffect(piece, ColorType.ORANGE);
        // The butterfly is parented to the piece given, not to the field, at local zero.
        Transform butterfly = piece.GetChild(0);
        Assert.Equal(Vector3.zero, butterfly.localPosition);
        Assert.Contains(Played("ButterflyEffect", new Vector3(0f, 0f, -2f), new Color32(255, 167, 9, 255)), output.ToString());

        var expected = new[] { new Color32(255, 255, 255, 255), new Color32(253, 98, 101, 255), new Color32(250, 209, 36, 255), new Color32(89, 223, 40, 255),
            new Color32(0, 185, 227, 255), new Color32(243, 97, 239, 255), new Color32(255, 167, 9, 255) };
        // Compared as Color32 strings, so each float channel is rounded to a byte first; the seven
        // values follow ColorType from 0 up, and the last matches ORANGE above.
        Assert.Equal(expected.Select(c => c.ToString()), Enumerable.Range(0, 7).Select(i => EffectManager.Instance.GetColor((ColorType)i).ToString()));
    }

    [Fact]
    public void SignEffectBrightensTheSpriteForItsTimeThenRestoresItsColour()
    {
        var sprite = scene.Get<SpriteRenderer>("Background");
        sprite.color = new Color(0.25f, 0.5f, 0f, 1f);
        EffectManager.Instance.SignEffect(sprite, 0.25f, 1f);
        // A brightness of 0.25 is added to red, green and blue while alpha stays 1, so (0.25, 0.5,
        // 0) becomes (0.5, 0.75, 0.25).
        Assert.Equal(new Color(0.5f, 0.75f, 0.25f, 1f), sprite.color);
        GameObject sign = Field.GetChild(0).gameObject;

        Engine.RunUntilIdle();
        Assert.Equal(new Color(0.25f, 0.5f, 0f, 1f), sprite.color);
        AssertBackInPool(sign);
    }

    [Fact]
    public void LightningAndLineEffectsArePooledObjectsUnderTheFieldUntilRestored()
    {
        BaseRestore[] effects = { EffectManager.Instance.GetLightningEffect(), EffectManager.Instance.GetLightningEffect2(), EffectManager.Instance.GetLineEffect() };
        Assert.All(effects, e => Assert.True(e.gameObject.activeSelf && e.transform.parent == Field));
        // Restore returns the line effect to the pool at once, and the next GetLineEffect hands
        // back the same instance.
        effects[2].Restore();
        AssertBackInPool(effects[2].gameObject);
        Assert.Same(effects[2], EffectManager.Instance.GetLineEffect());
    }
}
