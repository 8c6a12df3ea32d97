/*
 * Sets the gate background sprite by index, e.g. index 0 gives "1_GateWay".
 */
using UnityEngine;

public class gateway : MonoBehaviour {

    public UISprite gatewaybg;

    public void gatewaybgsetting(int index)
    {
        gatewaybg.spriteName = (index +1)+"_GateWay";
    }

}
