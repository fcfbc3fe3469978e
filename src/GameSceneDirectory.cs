/*
 * Names of the scenes the game loads, kept as static strings so that code refers to one place. The
 * fields are not readonly, and the component adds no behaviour of its own.
 */
using UnityEngine;


public class GameSceneDirectory : MonoBehaviour 
{
    public static string MAIN_MENU = "__MainMenu";
    public static string SECTOR_MAP = "__SectorMap";
    public static string LOADING_SCREEN = "__LoadingScreen";
    public static string STORE = "__Store";

    public static string GAMELEVEL_TEMPLATE = "__GameLevel_Tutorial";
    public static string GAMELEVEL_TUTORIAL = "__GameLevel_FUT_00";
    public static string GAMELEVEL_FUT_01 = "__GameLevel_FUT_01";
    public static string GAMELEVEL_CONTEXT = "__GameLevelContext";

}
