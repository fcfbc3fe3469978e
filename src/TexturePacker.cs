/*
 * Merges the main textures of all child mesh renderers into one atlas texture and one shared
 * material. It then rewrites each mesh's UVs so they point into that mesh's region of the atlas.
 */
using UnityEngine;

public class TexturePacker : MonoBehaviour {

	public Texture2D packedTexture;
	public string shaderType = "Diffuse";
	public int textureSize = 1024;
	
	void Start () {
		Material m = new Material (Shader.Find( shaderType ));
		Component[] filters = GetComponentsInChildren<MeshFilter>();

		Texture2D[] textures = new Texture2D[filters.Length];
		
		
		// Get the texture for each filter
		for (int i = 0; i < filters.Length; i++) {
			textures[i] = (Texture2D)filters[i].gameObject.renderer.material.mainTexture;
		}
		
		packedTexture = new Texture2D (textureSize, textureSize);
		// Padding is 0 and the atlas is capped at textureSize. The returned rects are normalized
		// and follow the input order, so packRects[i] belongs to filters[i].
		Rect[] packRects = packedTexture.PackTextures (textures, 0, textureSize);
		
		m.mainTexture = packedTexture;
		
		for (int i = 0; i < filters.Length; i++) {
			filters[i].gameObject.renderer.material = m;
			
			Vector2[] oldUvs = ((MeshFilter)filters[i]).mesh.uv;
			Vector2[] newUvs = new Vector2 [oldUvs.Length];
			
			for (int j = 0; j < oldUvs.Length; j++) {
				// Scales each UV into its atlas rect: with x=0.5, y=0, w=0.5, h=0.5, a UV of (1,1)
				// becomes (1,0.5).
				newUvs[j] = new Vector2 ( oldUvs[j].x * packRects[i].width + packRects[i].x , oldUvs[j].y * packRects[i].height + packRects[i].y); 
				((MeshFilter)filters[i]).mesh.uv = newUvs;
			}
		}
	}
}
