/*
 * Measures objects by their renderer bounds and places them. The main use is fitting an item
 * inside a container: the item is parented, centred one unit in front of the container, and scaled
 * evenly to fit.
 */
using UnityEngine;

public class KpHelper {
	public static float GetAnyWidth(GameObject go) {
		return GetAnySize(go).x;
	}

	public static float GetAnyHeight(GameObject go) {
		return GetAnySize(go).y;
	}

	public static float GetHeight(GameObject go) {
		// Reads only the object's own renderer, with no fallback to children.
		return go.GetComponent<Renderer>().bounds.size.y;
	}

	static Vector3 GetAnySize(GameObject go) {
		Renderer renderer = go.GetComponent<Renderer>();
		if (renderer != null)
			return renderer.bounds.size;
		// Without its own renderer, the size is the x/y box around the renderers under the object;
		// z is always 0.
		Vector3 min = new Vector3(float.MaxValue, float.MaxValue, 0);
		Vector3 max = new Vector3(float.MinValue, float.MinValue, 0);
		foreach (Renderer r in go.GetComponentsInChildren<Renderer>()) {
			min = new Vector3(System.Math.Min(min.x, r.bounds.min.x), System.Math.Min(min.y, r.bounds.min.y), 0);
			max = new Vector3(System.Math.Max(max.x, r.bounds.max.x), System.Math.Max(max.y, r.bounds.max.y), 0);
		}
		// If no renderer is found, min stays above max and the size is zero.
		return max.x < min.x ? new Vector3(0, 0, 0) : max - min;
	}

	public static void SetPos(GameObject go, float x, float y, float z) {
		go.transform.position = new Vector3(x, y, z);
	}

	public static void SetCameraPos(GameObject go) {
		Vector3 pos = GameObject.FindWithTag("MainCamera").transform.position;
		// Takes the camera's x and y and keeps the object's own z.
		SetPos(go, pos.x, pos.y, go.transform.position.z);
	}

	public static void SetTransformContanierItem(GameObject container, GameObject item, float scale) {
		// Both sizes are measured before the item is parented or scaled.
		Vector3 size = GetAnySize(container);
		Vector3 item_size = GetAnySize(item);
		Vector3 pos = container.transform.position;
		item.transform.parent = container.transform;
		SetPos(item, pos.x, pos.y, pos.z - 1);
		// A zero width or height on either object skips scaling, which avoids dividing by zero.
		// Otherwise the scale is the smaller fit ratio times scale: for a 2x2 container, a 4x1
		// item and a scale of 0.8, the item's scale is multiplied by min(0.5, 2) x 0.8 = 0.4.
		if (size.x * size.y * item_size.x * item_size.y > 0)
			item.transform.localScale = item.transform.localScale * (System.Math.Min(size.x / item_size.x, size.y / item_size.y) * scale);
	}
}
