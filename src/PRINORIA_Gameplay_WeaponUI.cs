/*
 * Drives the in-game weapon bar. Init fills up to three buttons from the player's equipped
 * loadout, and clicks move the selection, pulse the name label and report the chosen index.
 * _selectedIndex is the single shared selection: OnWeaponClick and UpdateSelected set the button
 * states from it, and OnReadyClick raises OnWeaponChange with it. Init reads the first three
 * entries of weaponButtons by index, so the list needs at least that many.
 */
using System.Collections.Generic;
using UnityEngine;

public class PRINORIA_Gameplay_WeaponUI: MonoBehaviour {
    private const int MAX_WEAPONS_ALLOWED = 3;
    public List<PRINORIA_Gameplay_WeaponUI_WeaponButton> weaponButtons;
    public GameObject slot2Lock;
    public GameObject slot3Lock;
    private Vector3 selectedWeaponLabelInitialScale;
    private int _selectedIndex;
    public Vector3 selectedWeaponLabelTweenStart = new Vector3(1.05f, 1.05f, 1.05f);
    public float selectedLabelTweenTime = 10f;
	public UILabel selectedWeaponLabel;
	public Color startTweenColor;
	public float selectedLabelColorTweenTime = 1;

    public static event OnGameplayWeaponUICompleteHandler OnGameplayWeaponUIComplete;

    public static event OnWeaponChangeHandler OnWeaponChange;

    public void Awake() {
        // The initial scale is captured before AnimateWeaponLabel changes it; every pulse scales
        // from this value.
        selectedWeaponLabelInitialScale = selectedWeaponLabel.transform.localScale;
		AnimateWeaponLabel();
    }
	
	private int _initialSelectionOnLaunch;
    public void Init() {
        GameSettings gameSettings = GameSettings.Instance;
        var loadout = PlayerLoadout.Instance.GetEquippedWeapons();
        List<WeaponDataVO> equippedWeapons;
        // An empty loadout gets the default weapon. If it is still empty, the bar is left
        // unconfigured.
        if (loadout.Count == 0) {
            loadout = PlayerLoadout.Instance.EquipDefaultWeapon();
            if (loadout.Count == 0) {
                Debug.LogError("No weapon icons specified!");
                return;
            }
        }
		equippedWeapons = loadout;
        for (int i = 0; i < MAX_WEAPONS_ALLOWED; i++) {
            PRINORIA_Gameplay_WeaponUI_WeaponButton weaponButton = this.weaponButtons[i];
            if (weaponButton == null) {
                continue;
            }
            UIButton uiButton = weaponButtons[i].gameObject.GetComponent<UIButton>();
            if (uiButton == null) {
                continue;
            }
            if ((i < equippedWeapons.Count)) {
				Debug.Log("CONFIGURING BUTTON " + i);
				// The icon comes from the highest unlocked tier, with -1 (none unlocked) mapped to
				// tier 0.
				int equippedWeaponItemLastTierIndex = equippedWeapons[i].HighestUnlockedTier == -1 ? 0 : equippedWeapons[i].HighestUnlockedTier;
                weaponButton.CreateIcons(equippedWeapons[i].name, equippedWeapons[i].tiers[equippedWeaponItemLastTierIndex].iconPath);
                // Slot 0 starts selected and supplies the label text.
                if (i == 0) {
                    weaponButtons[0].Select();
					selectedWeaponLabel.text = weaponButton.Name();
                } else {
                    weaponButtons[i].Deselect();
                }
            }
            else {
				Debug.Log("TURN OFF BUTTON " + i + " " + weaponButtons[i].ToString());
                // Slots beyond the loadout are hidden.
                weaponButtons[i].gameObject.SetActive(false);
                uiButton.isEnabled = true;
            }
        }
        // Locks show on slots the loadout does not fill: with two weapons, slot3Lock is on and
        // slot2Lock is off.
        slot2Lock.SetActive((equippedWeapons.Count < 2));
        slot3Lock.SetActive((equippedWeapons.Count < 3));
    }
	
	public void UpdateSelected(){
		for(int i = 0; i < weaponButtons.Count; i++){
			if(i == _selectedIndex){
				weaponButtons[i].Select();
			}else{
				weaponButtons[i].Deselect();
			}
		}
		_initialSelectionOnLaunch = _selectedIndex; 
	}
	
	public void UpdateNameLabel(string inName){
		Debug.Log(weaponButtons[_selectedIndex].nameToDisplay);
	}

    public delegate void OnGameplayWeaponUICompleteHandler(int inSelectedId);

    public void OnWeaponClick(int inIndex) {
        AudioManager.PlayAudio(AudioManager.AudioState.GenericButton, this.gameObject.name);
        // Clicking the weapon already selected only plays the sound and raises no event.
        if ((this._selectedIndex == inIndex)) {
            return;
        }
        this.weaponButtons[this._selectedIndex].Deselect();
        this._selectedIndex = inIndex;
        this.weaponButtons[this._selectedIndex].Select();
        selectedWeaponLabel.text = weaponButtons[_selectedIndex].nameToDisplay.ToLower();
		AnimateWeaponLabel();
		
		selectedWeaponLabel.color = startTweenColor;
		TweenColor.Begin(selectedWeaponLabel.gameObject, selectedLabelColorTweenTime, Color.white);
		
		// Every real change of selection raises OnWeaponChange through OnReadyClick.
		OnReadyClick();
    }

    public void OnWeaponOneClick() {
        this.OnWeaponClick(0);
    }

    public void OnWeaponTwoClick() {
        Debug.Log("OnWeaponTwoClick");
        this.OnWeaponClick(1);
    }

    public void OnWeaponThreeClick() {
        this.OnWeaponClick(2);
    }

    public void OnWeaponFourClick() {
        this.OnWeaponClick(3);
    }
	
    public void OnWeaponFiveClick() {
        this.OnWeaponClick(4);
    }

    public delegate void OnWeaponChangeHandler(int inWeaponIndex);

    public void OnReadyClick() {
        if ((_selectedIndex != -1) && (OnWeaponChange != null)) {
            OnWeaponChange(_selectedIndex);
        }
    }
	
	private void AnimateWeaponLabel(){
		// The label jumps to its initial scale times selectedWeaponLabelTweenStart (1.05 by
		// default), then tweens back to the initial scale over selectedLabelTweenTime with ease-in.
		selectedWeaponLabel.transform.localScale = Vector3.Scale( selectedWeaponLabelInitialScale, selectedWeaponLabelTweenStart);
        TweenScale tween = TweenScale.Begin(selectedWeaponLabel.gameObject, this.selectedLabelTweenTime, selectedWeaponLabelInitialScale);
        tween.method = UITweener.Method.EaseIn;
	}
}
