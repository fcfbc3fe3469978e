/*
 * Sits with a SkinnedMeshRenderer and passes Unity's OnBecameVisible and OnBecameInvisible calls
 * on as events; EnemyBehavior subscribes in Awake. It can also tint the mesh with damageColor.
 * ShowDamage clones the shared mesh the first time it runs, so only this renderer changes, and
 * then colours every vertex.
 */
using UnityEngine;

/// <summary>
/// Liason class for enemy skinned mesh renderers
/// </summary>
[AddComponentMenu("Welralin/Enemy Scripts/Enemy Mesh Liason")]
public class EnemySMesh_Liason : MonoBehaviour {

	#region DEFINITIONS
	
	public delegate void OnEnemyBecameVisibleHandler();
	public delegate void OnEnemyBecameInvisibleHandler();
	
	#endregion


	#region VARIABLES
	
	public event OnEnemyBecameVisibleHandler OnEnemyBecameVisible;
	public event OnEnemyBecameInvisibleHandler OnEnemyBecameInvisible;
	
	public Color startColor = Color.white;
    public Color damageColor = Color.red;

	private SkinnedMeshRenderer _sMeshRenderer;
    private Mesh _mesh;
	
	#endregion 



	#region INITIALIZATION
	
	void Awake() {
		// Requires a SkinnedMeshRenderer on the same GameObject.
		_sMeshRenderer = GetComponent<SkinnedMeshRenderer>();
        _mesh = _sMeshRenderer.sharedMesh;
	}

	void OnBecameVisible() {
        if (OnEnemyBecameVisible != null) {
            OnEnemyBecameVisible();
        }
	}

	void OnBecameInvisible() {
        if (OnEnemyBecameInvisible != null) {
            OnEnemyBecameInvisible();
        }
	}
    #endregion


    #region DISSOLVE EFFECT

    public void ShowDamage() {
        Debug.Log("EnemySMesh_Liason :: ShowDamage");
        // The colour count comes from the original mesh, which has the same vertex count as the
        // clone that receives it.
        var oldvertices = _mesh.vertices;
        var newcolors = new Color[oldvertices.Length];
        
        for (int i = 0; i < oldvertices.Length; i++)
			newcolors[i] = damageColor;
			
		if (_sMeshRenderer.sharedMesh == _mesh) _sMeshRenderer.sharedMesh = (Mesh)Instantiate(_mesh); // this enemy's own copy
		_sMeshRenderer.sharedMesh.colors = newcolors;
    }

    #endregion
}
