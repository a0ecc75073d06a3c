/*
 * Registers the logo root as a static instance on Awake and starts hiding the loading screen if it
 * is still showing.
 */
using UnityEngine;

public class GameLogo_Root : MonoBehaviour
{
    public static GameLogo_Root self;

    const string TAG = "GameLogo_Root ";

    void Awake()
    {
        self = this;

        bool isLoading = UI_Loading.IsLoading();

        Debug.Log("GameLogo_Root isLoading=" + isLoading);
        if (isLoading)
            UI_Loading.HideLoading();
    }
}
