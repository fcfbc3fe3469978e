using UnityEngine;
using System.Collections.Generic;

public class StoreTruck : MonoBehaviour
{
	/// <summary>
	/// The font reference.
	/// </summary>
	public UIFont fontRef;
	
	/// <summary>
	/// Where the prefabs are spawned.
	/// </summary>
	public Transform weaponAttach;

    public ParticleSystem purchaseParticleEffect = null;

	/// <summary>
	/// the class members pertaining to slots and their active state.
	/// </summary>
	private GameObject currentWeapon;

	public Dictionary<string, GameObject> weapons = new Dictionary<string, GameObject>();

	private string currentActiveWeaponName = string.Empty;

	/// <summary>
	/// Raises the enable event.
	/// </summary>
	public void OnEnable()
	{
		if(weapons.Count == 0)
		    CreateWeaponPrefabs();

		StoreListItem.OnItemFocus += OnSelectedElementChanged;
        StoreWeaponItem.OnUpgrade += HandleOnUpgrade;

		

		if(currentWeapon != null)
		{
			currentWeapon.gameObject.SetActive(true);
		}


	}
	
	public void OnDisable()
	{
		StoreMenu.OnStoreMenuStarted -= CreateWeaponPrefabs;
		StoreListItem.OnItemFocus -= OnSelectedElementChanged;
        StoreWeaponItem.OnUpgrade -= HandleOnUpgrade;

		if(currentWeapon != null)
		{
			currentWeapon.gameObject.SetActive(false);
		}
		
	}
	/// <summary>
	/// Create weapon prefabs to host the actual weapon models and values.
	/// </summary>
	private void CreateWeaponPrefabs()
	{
		WeaponsCatalog wc = WeaponsCatalog.Instance;
		Dictionary<string,WeaponDataVO> wepDataVOs = wc.WeaponDataVOs;

		foreach(KeyValuePair<string, WeaponDataVO> kvp in wepDataVOs )
		{
			WeaponDataVO vo = kvp.Value;

			string prefabPath = wc.GetPrefabNameByWeaponId(vo.id);

			weapons[vo.name] = CreatePrefabFromWeaponData(prefabPath, vo);
			
		}

		refreshMaterial();

	}

    /// <summary>
    /// Create slots out of prefabs
    /// </summary>
    /// <param name="prefabName"></param>
    /// <param name="inWeaponData"></param>
    /// <returns></returns>
	private GameObject CreatePrefabFromWeaponData(string prefabName, WeaponDataVO inWeaponData)
    {
        // **** use prefabName as the path

        GameObject prefabGO = (GameObject)Resources.Load(prefabName, typeof(GameObject));

        GameObject go = (GameObject)GameObject.Instantiate(prefabGO, weaponAttach.position, Quaternion.identity);

        Transform t = go.transform;
        t.position = weaponAttach.position;
        t.parent = weaponAttach;
        t.localScale = Vector3.one;
        t.localRotation = Quaternion.identity;

        go.SetActive(false);

        return go;
    }

	private void refreshMaterial()
	{
		WeaponsCatalog wc = WeaponsCatalog.Instance;
		Dictionary<string,WeaponDataVO> wepDataVOs = wc.WeaponDataVOs;
		
		foreach(KeyValuePair<string, WeaponDataVO> kvp in wepDataVOs )
		{
			WeaponDataVO vo = kvp.Value;
			Debug.Log("TRY "  + kvp.Key + "     AND/OR     " + vo.name);
			Weapon w = weapons[vo.name].GetComponent<Weapon>();
			if(w.weaponMesh != null)
			{
                if (vo.HighestUnlockedTier == -1)
				{
					w.weaponMesh.renderer.material = w.inactiveMaterial;
				}
				else
				{
					w.weaponMesh.renderer.material = w.activeMaterial;	
				}
			}
		}
	}

    /// <summary>
    /// When a weapon is upgraded from the store list, we need to refresh across the boards.
    /// Get rid of the old weapon in instantiate (that's what were doing, we're kind of remaking it).
    /// </summary>
    /// <param name="inWeaponData"></param>
    private void HandleOnUpgrade(WeaponDataVO inWeaponData)
    {
        // whether it can equip or not, save this as current and create/activate
        if (weapons.ContainsKey(inWeaponData.name))
        {
            GameObject weapon = weapons[inWeaponData.name];
            weapons.Remove(inWeaponData.name);
            GameObject.Destroy(weapon);
        }

        string prefabPath = WeaponsCatalog.Instance.GetPrefabNameByWeaponId(inWeaponData.id);
        GameObject go = CreatePrefabFromWeaponData(prefabPath, inWeaponData);
        go.SetActive(true);
        weapons[inWeaponData.name] = go;

        currentWeapon = go;

        purchaseParticleEffect.gameObject.SetActive(false);
        purchaseParticleEffect.gameObject.SetActive(true);

        refreshMaterial();
    }

    /// <summary>
    /// Switch to the weapon from the gameObject's data
    /// </summary>
    /// <param name="callingGameObject"></param>
    public void SwitchWeapon(GameObject callingGameObject)
    {
        StoreWeaponItem weaponItem = callingGameObject.GetComponent<StoreWeaponItem>();
        DoSwitch(weaponItem);
    }

    /// <summary>
    /// Switch the weapon
    /// </summary>
    /// <param name="weaponItem"></param>
    private void DoSwitch(StoreWeaponItem weaponItem)
    {
        string weaponName = weaponItem.weaponDataVO.name;

        

        if (currentActiveWeaponName != weaponName)
        {

            // deactivate current weapon falls through
            if (currentWeapon != null)
            {
                currentWeapon.SetActive(false);
            }

            currentActiveWeaponName = weaponName;

            if (weapons.ContainsKey(currentActiveWeaponName))
            {
                currentWeapon = weapons[currentActiveWeaponName];
                currentWeapon.SetActive(true);
            }
        }
    }

    /// <summary>
    /// Scroll the weapons list and load the right weapon for demonstration.
    /// </summary>
    /// <param name="index"></param>
    /// <param name="inItem"></param>
	public void OnSelectedElementChanged(int index, StoreListItem inItem)
	{
		StoreWeaponItem weaponItem = inItem.gameObject.GetComponent<StoreWeaponItem>();

        if (weaponItem != null)
        {
            DoSwitch(weaponItem);
        }
	}
}
