/*
 * Empty component that adds no behaviour when attached.
 */
using UnityEngine;

public class SimpleMove : MonoBehaviour {
}
