/*
 * Base class for singleton components: each subclass gets its own static Instance and assigns it
 * in Awake, and a later Awake overwrites an earlier one.
 */
using UnityEngine;

public class SingleInstance<T> : MonoBehaviour
{
	public static T Instance;
}
