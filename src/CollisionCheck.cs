/*
 * Requires a BoxCollider and caches the nearest CharacterControl on this object or a parent when
 * it starts.
 */
using UnityEngine;

[RequireComponent(typeof(BoxCollider))]
public class CollisionCheck : MonoBehaviour {

    CharacterControl rootLevel;

	// Use this for initialization
	void Start () {
        rootLevel = transform.GetComponentInParent<CharacterControl>();
	}
}
