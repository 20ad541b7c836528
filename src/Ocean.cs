/*
 * Component that only stores an integer ocean level.
 */
using UnityEngine;

public class Ocean : MonoBehaviour {
	public int oceanLevel;
}
