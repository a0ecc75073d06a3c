/*
 * Holds the current game level and static hooks for leaving screens. returnToLobby,
 * returnToLobbyShop and returnToLobbyGame each call Sdk.Tools.Exit rather than switching level,
 * and the other hooks have empty bodies.
 */
using UnityEngine;
using System.Collections.Generic;

public class GameLoader
{
    public enum LEVEL
    {
        NULL,
        START_UI,
        LOBBY,
        GAME
    }

    protected static GameLoader.LEVEL m_eLevel;

    public delegate void GameLoaderFun();
    static protected Dictionary<int, GameLoaderFun> m_mapAllLoaders = new Dictionary<int, GameLoaderFun>();

    // 在大厅
    public static void returnToLobby()
    {
        // 退出游戏
        Sdk.Tools.Exit();
    }

    // 在游戏界面
    public static void returnToStartUI()
    {
    }

    // 在商城
    public static void returnToLobbyShop()
    {
        // 退出游戏
        Sdk.Tools.Exit();
    }

    // 在游戏
    public static void returnToLobbyGame(int iGameId)
    {
        // 退出游戏
        Sdk.Tools.Exit();
    }

    // 加载游戏
    public static void loadGame(int iGameId)
    {
        
    }

    // 注册游戏启动接口，每个游戏启动时调用一次
    public static void registerGameLoader(int iGameId, GameLoaderFun loader)
    {
    }


    // 换游戏Id
    public static void changeGameId(int iGameId)
    {
    }

    // 取得当前Level
    public static LEVEL getLevel()
    {
        // m_eLevel starts at NULL, the enum's zero value, and this returns whatever was last
        // assigned.
        return m_eLevel;
    }
}
