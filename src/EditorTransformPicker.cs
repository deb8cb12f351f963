/*
 * Returns this object's 2D position and its Z rotation in units of PI, and draws a green sphere
 * gizmo there.
 */
using UnityEngine;

[ExecuteInEditMode]
public class EditorTransformPicker : MonoBehaviour
{
	private static EditorTransformPicker _instance = null;
	public static EditorTransformPicker Instance { get { return _instance; } }
	
	public Vector2 GetPosition()
	{
		return new Vector2(transform.position.x, transform.position.y);
	}
	
	public float GetAnglePiRad()
	{
		// Converts degrees to radians, then divides by PI: 90 degrees gives 0.5.
		return (transform.rotation.eulerAngles.z / Mathf.PI * Mathf.Deg2Rad);
	}
	
	void OnDrawGizmos()
	{
		Gizmos.color = Color.green;
		Gizmos.DrawSphere(transform.position, 1f);
	}
}
