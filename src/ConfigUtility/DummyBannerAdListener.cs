/*
 * Banner listener that declares success, failure and click events but never raises them itself.
 */
using System;

namespace ConfigUtility
{
	public class DummyBannerAdListener : IBannerAdListener
	{
		public event EventHandler<EventArgs> OnSuccess;
		
		public event EventHandler<EventArgs> OnFailure;
		
		public event EventHandler<EventArgs> OnClick;
	}
};
