/*
 * While enabled, keeps ApplicationController.disableEscape at true: the change handler sets it
 * back whenever it is cleared, and OnDisable releases it.
 */
using UnityEngine;

public class DisableApplicationEscape : MonoBehaviour
{
	void OnEnable()
	{
		SingleInstance<ApplicationController>.Instance.disableEscape = true;
		SingleInstance<ApplicationController>.Instance.onDisableEscapeValueChanged += onDisableEscapeValueChanged;
	}

	void onDisableEscapeValueChanged()
	{
		if (!SingleInstance<ApplicationController>.Instance.disableEscape)
			SingleInstance<ApplicationController>.Instance.disableEscape = true;
	}

	void OnDisable()
	{
		// The handler is detached before the flag is cleared, so if clearing it raises the change
		// event the handler cannot set it back to true.
		SingleInstance<ApplicationController>.Instance.onDisableEscapeValueChanged -= onDisableEscapeValueChanged;
		SingleInstance<ApplicationController>.Instance.disableEscape = false;
	}
}
