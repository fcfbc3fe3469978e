/*
 * Turns a click on its GameObject into the static OnMenuContextRequest event, carrying the
 * MenuContext set on this component for whichever listeners are subscribed.
 */
using UnityEngine;

public class PRINORIA_Gameplay_UIRequest : MonoBehaviour {
    public MenuContext menuContext;
    public static event OnMenuContextRequestHandler OnMenuContextRequest;

    private void Awake() {
        // NGUI's UIButtonMessage is aimed at this object, so a click calls OnMenuRequest by name;
        // renaming that method breaks the link.
        UIButtonMessage buttonMessage = base.gameObject.AddComponent<UIButtonMessage>();
        buttonMessage.target = base.gameObject;
        buttonMessage.functionName = "OnMenuRequest";
    }

    public void OnMenuRequest() {
		Debug.Log("OnMenuRequest menuContext: " + menuContext.ToString());
        if (OnMenuContextRequest != null) {
            OnMenuContextRequest(menuContext);
        }
    }

    public enum MenuContext {
        Pause,
        LevelComplete,
        Weapon,
        Consumable,
        MenuClose,
        GameOver,
		Restart,
		MainMenu
    }

    public delegate void OnMenuContextRequestHandler(MenuContext thisContext);
}
