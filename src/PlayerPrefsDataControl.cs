/*
 * Keeps the selected main menu, sub menu, trace number and coloring image index in static fields,
 * and mirrors them to PlayerPrefs integers under fixed key names. LoadPrefsData reads a known key
 * into its field; when the key is missing, it writes a default into the field and saves it, so a
 * later load finds it. The one-argument SavePrefsData writes a field back under its key, while the
 * two-argument form writes any value without touching the fields. GoBack and GoHome store the menu
 * to return to, then ask the object tagged Loading to load the Main scene.
 */
using UnityEngine;
using UnityEngine.SceneManagement;

[System.Serializable]
public class PlayerPrefsDataControl
{
    public enum MAIN_MENU_TYPE {
        Home, Trace, Game, Coloring, Guide, Quit, 
        Back, Non
    };

    public enum SUB_MENU_TYPE
    {
        Trace00, Trace01, Trace02,
        Game00, Game01,
        Coloring00, Coloring01, Coloring02, Coloring03, 
        Coloring04, Coloring05,
        NonSelect, Non
    };

    public static MAIN_MENU_TYPE mainMenuType = MAIN_MENU_TYPE.Non;
    public static SUB_MENU_TYPE subMenuType = SUB_MENU_TYPE.Non;

    private const int NON_VALUE = -999;
    public static int NonValue{ get{ return NON_VALUE; } } 
    /// <summary>
    /// Holds -999 until a TraceNumber key is loaded; all three TraceNumber keys share this one
    /// field, so loading one overwrites the value from another.
    /// </summary>
    public static int traceNumber = NonValue;
    public static int coloringImageIndex = NonValue;


    public static void LoadPrefsData(string keyName)
    {
        if(PlayerPrefs.HasKey(keyName) == true) {
            switch(keyName) {
                case "MainButtonType":
                    // The stored int is cast back to the enum unchecked, so an out-of-range number
                    // stays as an unnamed enum value.
                    mainMenuType = (MAIN_MENU_TYPE)PlayerPrefs.GetInt(keyName);
                    break;
                case "SubButtonType":
                    subMenuType = (SUB_MENU_TYPE)PlayerPrefs.GetInt(keyName);
                    break;
                case "TraceNumber_00":
                case "TraceNumber_01":
                case "TraceNumber_02":
                    traceNumber = PlayerPrefs.GetInt(keyName);
                    break;
                case "ColoringImageIndex":
                    coloringImageIndex = PlayerPrefs.GetInt(keyName);
                    break;
            }
            Debug.Log("PlayerPrefsDataControl::LoadPrefsData - " + keyName + " Loaded... main=" + mainMenuType + " sub=" + subMenuType + " traceNo=" + traceNumber + " colorSelIndex=" + coloringImageIndex);
        }
        else {
            switch(keyName) {
                case "MainButtonType":
                    mainMenuType = MAIN_MENU_TYPE.Home;
                    break;
                case "SubButtonType":
                    subMenuType = SUB_MENU_TYPE.NonSelect;
                    break;
                case "TraceNumber_00":
                case "TraceNumber_01":
                case "TraceNumber_02":
                    traceNumber = 0;
                    break;
                case "ColoringImageIndex":
                    coloringImageIndex = 0;
                    break;
            }
            Debug.Log("PlayerPrefsDataControl::LoadPrefsData - " + keyName + " Created... main=" + mainMenuType +" sub=" + subMenuType + " traceNo=" + traceNumber + " colorSelIndex=" + coloringImageIndex);
            // For a key that no case matches, this save also matches nothing and writes nothing,
            // so the key stays absent and every later load takes this branch again.
            SavePrefsData(keyName);
        }
    }

    public static void SavePrefsData(string keyName)
    {
        switch(keyName) {
            case "MainButtonType":
                PlayerPrefs.SetInt(keyName, (int)mainMenuType);
                break;
            case "SubButtonType":
                PlayerPrefs.SetInt(keyName, (int)subMenuType);
                break;
            case "TraceNumber_00":
            case "TraceNumber_01":
            case "TraceNumber_02":
                PlayerPrefs.SetInt(keyName, traceNumber);
                break;
            case "ColoringImageIndex":
                PlayerPrefs.SetInt(keyName, coloringImageIndex);
                break;
        }
        Debug.Log("PlayerPrefsDataControl::SavePrefsData1 - " + keyName + " Saved... main=" + mainMenuType + " sub=" + subMenuType + " traceNo=" + traceNumber + " colorSelIndex=" +  coloringImageIndex);
    }

    public static void SavePrefsData(string keyName, int keyValue)
    {
        PlayerPrefs.SetInt(keyName, keyValue);
        Debug.Log("PlayerPrefsDataControl::SavePrefsData2 - " + keyName  + " Saved... keyValue=" + keyValue);
    }

    public static void GoBack()
    {
        switch(SceneManager.GetActiveScene().name) {
            case "HangulTrace_00":
            case "HangulTrace_01":
            case "HangulTrace_02":
                // Writes the key directly rather than through mainMenuType, so the static field
                // keeps its old value until MainButtonType is loaded again; any other scene name
                // saves nothing.
                SavePrefsData("MainButtonType", (int)MAIN_MENU_TYPE.Trace);
                break;
            case "Game_01":
            case "Game_02":
                SavePrefsData("MainButtonType", (int)MAIN_MENU_TYPE.Game);
                break;
            case "ColoringExercise":
                SavePrefsData("MainButtonType", (int)MAIN_MENU_TYPE.Coloring);
                break;
        }

        // Needs an object tagged Loading with a LoadingCtrl component in the scene, since the
        // result is used without a null check.
        GameObject.FindGameObjectWithTag("Loading").GetComponent<LoadingCtrl>().IsActive(true, "Main");
    }

    public static void GoHome()
    {
        SavePrefsData("MainButtonType", (int)MAIN_MENU_TYPE.Home);

        GameObject.FindGameObjectWithTag("Loading").GetComponent<LoadingCtrl>().IsActive(true, "Main");
    }
}
