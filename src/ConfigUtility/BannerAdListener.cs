/*
 * Turns Java-side banner ad callbacks into C# events: the proxy receives each Java callback on the
 * lowercase method of the same name, which ignores its argument and raises the matching event with
 * empty args.
 */
using System;
using UnityEngine;

namespace ConfigUtility
{	
	public class BannerAdListener : AndroidJavaProxy, IBannerAdListener
	{
	    /// <summary>
	    /// The string must be the Java listener interface's fully qualified name, and onSuccess,
	    /// onFailure and onClick must keep the Java method names.
	    /// </summary>
	    public BannerAdListener() : base("com.utility.ad.view.AdViewListener") { }

		public event EventHandler<EventArgs> OnSuccess;
		
		public event EventHandler<EventArgs> OnFailure;
		
		public event EventHandler<EventArgs> OnClick;

		public void onSuccess (AndroidJavaObject interstitialAd)
		{
			Debug.Log("banner ad loaded");
			if( OnSuccess != null ){
				OnSuccess(this,EventArgs.Empty);
			}
		}
		
		public void onFailure (AndroidJavaObject interstitialAd)
		{
			if( OnFailure != null ){
				OnFailure(this,EventArgs.Empty);
			}
		}
		
		public void onClick (AndroidJavaObject interstitialAd)
		{
			if( OnClick != null ){
				OnClick(this,EventArgs.Empty);
			}
		}		
		
	}
}
