/*
 * Ad client that reports no ads at all. Every query returns false. Every coroutine waits one frame
 * and then passes false to its callback. The show, load, banner and clean-up calls do nothing.
 * Only initialize has an effect: it puts dummy listeners into the inherited listener fields.
 */
using System;
using UnityEngine;
using System.Collections;

namespace ConfigUtility{

	public class DummyConfigUtilityClient : IConfigUtilityClient
	{	
		/// <summary>
		/// One-element ID arrays; being static and public, they are shared by every instance.
		/// </summary>
		public static string[] BannerADID = { "dummyid" };
		public static string[] InterADID = { "dummyid" };

		public DummyConfigUtilityClient(){

		}

		/// <summary>
		/// Each call assigns new listener objects and replaces any assigned before.
		/// </summary>
		public override void initialize ()
		{
			//Start Listening or give default listeners in this function
			interadListener = new DummyInterstitialAdListener();
			rewardListener = new DummyRewardVideoAdListener();
			bannerListener = new DummyBannerAdListener();
		}


		//banner part
		public override void UpdateOrientation(int targetOri){
		}

		public override void ShowBanner(int placeid, BannerPosition pos){
		}

		public override void SetBannerVisibility(bool show){
		}

		public override void SetBannerVisibility(bool show, bool autopause){
		}

		public override void SetPreferedBannerSize(BannerSize size){
		}

		//Force your banner to update to its new position when called.
		public override void ForceUpdateBannerPosition(BannerPosition pos){
		}

		public override bool IsBannerLoaded ()
		{
			return false;
		}

		public override System.Collections.IEnumerator IsBannerLoadedCo(Action<bool> callback){
			// Yielding first makes the callback run on a later frame, not as soon as the coroutine
			// starts.
			yield return null;
			// A null callback is allowed; the coroutine then just ends.
			if(callback!=null)
				callback(false);
		}



		//interstitial part
		public override void LoadInterstitial ()
		{	
		}

		public override bool IsInterstitialLoaded (int placeid)
		{
			return false;
		}

		public override System.Collections.IEnumerator IsInterstitialLoadedCo(int placeid, Action<bool> callback){
			yield return null;
			if(callback!=null)
				callback(false);
		}

		/// <summary>
		/// The ID is ignored, so the result is false for every placement.
		/// </summary>
		public override bool ShowInterstitial (int plaiceid)
		{
			return false;
		}

		public override System.Collections.IEnumerator ShowInterstitialCo(int plaiceid, Action<bool> callback){
			yield return null;
			if(callback!=null)
				callback(false);
		}

		//Reward part
		public override bool IsRewardLoaded ()
		{
			return false;
		}

		public override System.Collections.IEnumerator IsRewardLoadedCo(Action<bool> callback){
			yield return null;
			if(callback!=null)
				callback(false);
		}

		public override void LoadRewardVideo ()
		{
		}


		public override bool ShowRewardAd ()
		{
			return false;
		}

		public override System.Collections.IEnumerator ShowRewardAdCo(Action<bool> callback){
			yield return null;
			if(callback!=null)
				callback(false);

		}

		public override void CleanUp ()
		{
		}

	}
}
