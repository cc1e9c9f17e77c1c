/*
 * A MonoBehaviour with no fields or methods of its own.
 */
using UnityEngine;

namespace GUI.DevPackage
{
	public class GUIDevPackage :MonoBehaviour
	{
	}
}
