/*
 * A weapon button with an up state and a down state, each shown under its own anchor transform.
 * Awake logs errors for missing sprites or anchors, enables both state sprites and hides the lock
 * icon. CreateIcons loads one prefab, places a copy under each anchor, stores the display name and
 * leaves the button in the up state. Select and Deselect swap which anchor is active and mark both
 * sprites as changed.
 */
using System;
using UnityEngine;

public class PRINORIA_Gameplay_WeaponUI_WeaponButton : MonoBehaviour
{
    public UISprite lockedIcon;
    public Transform downAnchor;
    public Transform upAnchor;

    public UISprite weaponButtonDown;
    public UISprite weaponButtonUp;

    public bool isLocked = true;

    public string nameToDisplay = string.Empty;

    /// <summary>
    /// Returns the display name in lower case; it throws if nameToDisplay has been set to null.
    /// </summary>
    public string Name () { return this.nameToDisplay.ToLower(); }

    public void Awake()
    {
        if (this.weaponButtonUp == null)
        {
            Debug.LogError("No UISprite specified for weapon button up state");
        }
        else
        {
            // Both state sprites stay enabled, because the anchors' active flags decide which
            // state shows.
            this.weaponButtonUp.enabled = true;
        }
        if (null == this.weaponButtonDown)
        {
            Debug.LogError("No UISprite specified for weapon button down state");
        }
        else
        {
            this.weaponButtonDown.enabled = true;
        }
        if (null == this.downAnchor)
        {
            Debug.LogError("No down state anchor specified for weapon button.");
        }
        if (null == this.upAnchor)
        {
            Debug.LogError("No up state anchor specified for weapon button.");
        }
        if (this.lockedIcon)
        {
            this.lockedIcon.enabled = false;
        }
        
    }

    public void CreateIcons(string inNameToDisplay, string inAssetPath)
    {
        // The result is not checked, so the path must name a GameObject prefab under a Resources
        // folder.
        var prefab = (GameObject) Resources.Load(inAssetPath, typeof(GameObject));

        var upInstance = (GameObject) Instantiate(prefab, this.transform.position, Quaternion.identity);
        this.SetupIcon(upInstance, this.upAnchor.transform);
        var downInstance = (GameObject)Instantiate(prefab, this.transform.position, Quaternion.identity);
        this.SetupIcon(downInstance, this.downAnchor.transform);

        this.nameToDisplay = inNameToDisplay;
        this.Deselect();
    }

    private void SetupIcon(GameObject iconGameObject, Transform inParent)
    {
        var iconT = iconGameObject.transform;
        iconT.parent = inParent;
        iconT.eulerAngles = Vector3.zero;
        // The icon sits at the anchor origin with local z −50, zero world rotation and unit scale.
        iconT.localPosition = new Vector3(0f, 0f, -50f);
        iconT.localScale = Vector3.one;

        var sprite = iconGameObject.GetComponentInChildren<UISprite>();
        // Sizes the first UISprite found on the icon or its children to its sprite's pixel size;
        // there is no null check.
        sprite.MakePixelPerfect();
    }

    public void Select()
    {
        this.upAnchor.gameObject.SetActive(false);
        this.downAnchor.gameObject.SetActive(true);
        MarkButtonsAsChanged();
    }

    public void Deselect()
    {
        this.upAnchor.gameObject.SetActive(true);
        this.downAnchor.gameObject.SetActive(false);
        MarkButtonsAsChanged();
    }

    /// <summary>
    /// Marks both sprites as changed so NGUI redraws them after an anchor is switched on or off.
    /// </summary>
    private void MarkButtonsAsChanged()
    {
        this.weaponButtonUp.MarkAsChanged();
        this.weaponButtonDown.MarkAsChanged();
    }

    public void SetLockIconVisible(bool isVisible)
    {
        if (this.lockedIcon != null)
        {
            this.lockedIcon.enabled = isVisible;
        }
    }
}
