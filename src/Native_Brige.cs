/*
 * Static helpers around the engine. GetUUID stores a new GUID under the PlayerPrefs key UUID the
 * first time and returns the stored value after that, while SetUUID overwrites it. The last two
 * quit the application or open MoreGameURL.
 */
using UnityEngine;

public static class Native_Brige
{
    public static string MoreGameURL = "https://www.example.com/moregames";

    public static string GetUUID()
    {
        if (!PlayerPrefs.HasKey("UUID"))
        {
            PlayerPrefs.SetString("UUID", System.Guid.NewGuid().ToString());
        }
        return PlayerPrefs.GetString("UUID");
    }

    public static void SetUUID(string uid)
    {
        PlayerPrefs.SetString("UUID", uid);
    }

    public static void Application_Quit()
    {
        Application.Quit();
    }

    public static void CallMoreGame()
    {
        Application.OpenURL(MoreGameURL);
    }
}
