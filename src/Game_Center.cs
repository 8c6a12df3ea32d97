/*
 * Popup whose PopUpSetting writes Signed in or Signed out to lb_Login from
 * Social.localUser.authenticated.
 */
using UnityEngine;

public class Game_Center : Parent_Pop
{
    public UILabel lb_Login;

    public void PopUpSetting()
    {
        lb_Login.text = Social.localUser.authenticated ? "Signed in" : "Signed out";
    }
}
