/*
 * In edit mode, finds the sibling under the same parent whose name carries the next number suffix,
 * such as Node_3 leading to Node_4, and draws a line to it when shown, copying this material's
 * color onto it.
 */
using UnityEngine;


[ExecuteInEditMode]
public class DrawLineToNext : MonoBehaviour {
  public bool show = false;
  Color color = Color.cyan;

  public void OnDrawGizmos() {
    // only in edit mode to avoid runtime cost
    if (!Application.isPlaying) {
      // synch my color w/ material
      color = this.renderer.sharedMaterial.color;
      
      string name = gameObject.name;
      // Names without an underscore, or with a non-numeric tail after the last one, get no link.
      int underscore = name.LastIndexOf('_');
      if (underscore < 0) {
        return;
      }
      string beginning = name.Substring(0, underscore);
      string end = name.Substring(underscore+1);
      int number;
      if (int.TryParse(end, out number)) {
        number++;
        string next = beginning + "_" + number.ToString();
        Transform nextT = gameObject.transform.parent.FindChild(next);
        if (nextT != null) {
          if (show) {
            nextT.renderer.sharedMaterial.color = this.renderer.sharedMaterial.color;
            Debug.DrawLine(this.transform.position, nextT.position, color);
          }
          // Passing the flag forward lets toggling one object switch the rest of the chain on
          // later gizmo passes.
          DrawLineToNext nextS = nextT.gameObject.GetComponent<DrawLineToNext>();
          if (nextS != null) {
            nextS.show = this.show;
          }
        }
      }
    }
  }
}
