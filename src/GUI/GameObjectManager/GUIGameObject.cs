using UnityEngine;

namespace GUI.GameObjectManager
{
	public static class GUIGameObject
	{
		/// <summary>
		/// 重置激活状态省去重复读取
		/// </summary>
		/// <param name="obj">Object.</param>
		/// <param name="active">If set to <c>true</c> active.</param>
		public static void SafeSetActive (this GameObject obj, bool active)
		{
			// Calls SetActive only when the state differs. Throws if obj is null.
			if (obj.activeSelf != active) {
				obj.SetActive (active);
			}
		}
	}
}
