/*
 * Switches this renderer's first two materials between opaque and transparent diffuse shaders,
 * starting in the opaque state.
 */
using UnityEngine;

public class carChair : MonoBehaviour {
	private Shader showCarS;
	private Shader hideCarS;

	void Start () {
		showCarS = Shader.Find("Diffuse");
		hideCarS = Shader.Find("Transparent/Diffuse");

		showChairr ();
	}
	
	public void showChairr(){
		// Needs at least two materials on the renderer, or the indexing throws.
		this.renderer.materials[0].shader = showCarS;
		this.renderer.materials[1].shader = showCarS;
	}
	
	public void hideChairr(){
		this.renderer.materials[0].shader = hideCarS;
		this.renderer.materials[1].shader = hideCarS;
	}
}
