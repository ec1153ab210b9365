/*
 * Rotates the object while the mouse drags it, then lets the spin coast. Rigid returns full speed
 * during a drag and afterwards lowers it by 2·speed/cXY per second, so the spin stops after cXY/2
 * seconds.
 */
using UnityEngine;

public class DragRotate : MonoBehaviour {

	bool onDrag = false;
	float tempSpeed = 0.0f;
	public float speed = 6.0f;
	float axisX = 0;
	float axisY = 0;
	float cXY;

	public bool IsAxisYAllowed; //Y轴方向是否可拖动旋转

	void OnMouseDown(){
		axisX = 0;
		axisY = 0;
	}
	
	void OnMouseDrag(){
		onDrag = true;
		axisX = -Input.GetAxis("Mouse X");
		axisY = Input.GetAxis("Mouse Y");
		cXY = Mathf.Sqrt(axisX * axisX + axisY * axisY);
		if (cXY == 0)
		{
			// A zero-length last drag is treated as 1 so that Rigid never divides by zero.
			cXY = 1;
		}
	}

	float Rigid(){
		if (onDrag){
			tempSpeed = speed;
		}
		else if (tempSpeed > 0){
			tempSpeed -= speed * 2 * Time.deltaTime / cXY;
		}
		else{
			tempSpeed = 0;
		}
		return tempSpeed;
	}
	
	void Update () {

		if(IsAxisYAllowed){
			
			transform.Rotate(new Vector3(axisY, axisX, 0) * Rigid(), Space.World);

		}
		else{
			transform.Rotate(new Vector3(0, axisX, 0) * Rigid(), Space.World);
		}

		if (!Input.GetMouseButton(0))
		{
			onDrag = false;
		}
	}
}
