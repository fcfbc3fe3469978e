/*
 * A purchasable skin that supplies a material and switches its effect list on and off.
 * GetSkinMaterial returns the material only after Activate, and null after Deactivate or before
 * Activate.
 */
using UnityEngine;
using System.Collections.Generic;

public class HeroSkin : PlayerEquippable {
	public Material skinMaterial;
	public List<WelralinFX> fx;

	protected bool isActivated = false;
	
	public void Start(){
	}

	public virtual void Activate(){
		if(fx != null){
			for(int i = 0; i < fx.Count; i++){
			fx[i].Activate();
			}
		}
		isActivated = true;
	}

	public Material GetSkinMaterial(){
		if(isActivated){
			return skinMaterial;
		}
		return null;
	}

	public virtual void Deactivate(){
		if(fx != null)
		{
			for(int i = 0; i < fx.Count; i++){
				fx[i].Deactivate();
			}
		}
		isActivated = false;
	}

}
