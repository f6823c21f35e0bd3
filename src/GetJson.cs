/*
 * Downloads the remote configuration in a coroutine that POSTs the os type and build date. It
 * fills jsonItem from the response and then asks the Ads component to request and show ads. Other
 * scripts read the parsed values through the static Instance, for example FacebookManager reads
 * the store link for shares and invites.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using SimpleJSON;
using UnityEngine;

public class GetJson : MonoBehaviour
{
	/// <summary>
	/// Static handle that other scripts use to reach the parsed config.
	/// </summary>
	public static GetJson Instance = new GetJson ();

	private String osType;
	public JsonDataItem jsonItem;

	private WWW _JsonData;
	public WWW JsonData {
		get{ return _JsonData; }
		set{ _JsonData = value; }
	}

	string linkJson = "http://sdk.fenbelio.example/android/apps/control-new.php?code=55493&date_install=2017-05-15&version=20170511&deviceID=7203046252782852&country=VN&id_partner=1";
	string buildDate = "20171012";

	/// <summary>
	/// Sets up only when Instance is null at this point: it then registers itself, survives scene
	/// loads and starts the download.
	/// </summary>
	void Awake ()
	{
		if (Instance != null) {
			return;
		}
		Instance = this;
		DontDestroyOnLoad (this);
      	osType = "android";
      	StartCoroutine (getData (linkJson));
	}

	private IEnumerator getData (string link)
	{
		WWWForm post = new WWWForm ();
		post.AddField ("os", osType);
		post.AddField ("version", buildDate);

		_JsonData = new WWW (link, post);
      
		// Waits for the request to finish; JsonControl then parses the text, so jsonItem stays
		// unfilled until the response arrives.
		yield return _JsonData;

		JsonControl ();
		Debug.Log (_JsonData.text);
	}

	/// <summary>
	/// Copies each section of the response into jsonItem: update info, ad unit ids, ad timing, ad
	/// network choice, thumbnail odds and the more-apps list. Nothing is assigned when the text
	/// does not parse.
	/// </summary>
	private void ParseJson ()
	{
		JSONNode json = JSON.Parse (JsonData.text);

		if (json != null) {
			JSONNode update = json ["update"];
			// UPDATE STATUS
			jsonItem.updateStatus.status = update ["status"].AsInt;
			jsonItem.updateStatus.offset_show = update ["offset_show"].AsInt;

			jsonItem.updateStatus.title = update ["title"];
			jsonItem.updateStatus.description = update ["description"];
			jsonItem.updateStatus.url_store = update ["url_store"];
			jsonItem.updateStatus.url_store_ios = update ["url_store_ios"];

			jsonItem.updateStatus.version = update ["version"].AsInt;

			//Key STATUS
			JSONNode key = json ["key"];

			jsonItem.keyStatus.ADMOB_idApp = key ["admob"] ["appid"];
			jsonItem.keyStatus.ADMOB_idBanner = key ["admob"] ["banner"];
			jsonItem.keyStatus.ADMOB_idPopup = key ["admob"] ["popup"];

			jsonItem.keyStatus.FACEBOOK_idBanner = key ["facebook"] ["banner"];
			jsonItem.keyStatus.FACEBOOK_idPopup = key ["facebook"] ["popup"];
			jsonItem.keyStatus.FACEBOOK_idThumbai = key ["facebook"] ["thumbai"];

			// CONFIG AD
			JSONNode configAds = json ["config_ads"];

			jsonItem.configAds.time_start_show_popup = configAds ["time_start_show_popup"].AsInt;
			jsonItem.configAds.offset_time_show_popup = configAds ["offset_time_show_popup"].AsInt;
			jsonItem.configAds.ads_network = configAds ["ads_network"];
			jsonItem.configAds.start_popup_first = configAds ["start_popup_first"].AsInt;
		
			// ADS NETWORK
			JSONNode adsNewNetwork = json ["ads_network_new"];

			jsonItem.adsNewNetwork.banner = adsNewNetwork ["banner"];
			jsonItem.adsNewNetwork.popup = adsNewNetwork ["popup"];
			jsonItem.adsNewNetwork.thumbnail = adsNewNetwork ["thumbai"];

			//THUMNAIL

			JSONNode thumbConfig = json ["thumnail_config"];

			jsonItem.thumbnail_config.random_show_popup_hdv = thumbConfig ["random_show_popup_hdv"].AsInt;
			jsonItem.thumbnail_config.random_show_thumbai_hdv = thumbConfig ["random_show_thumbai_hdv"].AsInt;

			//MORE GAME

			JSONNode moreApps = json ["more_apps"];

			// The more-apps array is re-created with one slot per server entry, replacing any
			// earlier list.
			jsonItem.moreApps = new More_apps[moreApps.Count];
	
		for (int i = 0; i < jsonItem.moreApps.Length; i++) {
				jsonItem.moreApps [i].title = moreApps [i] ["title"];
				jsonItem.moreApps [i].description = moreApps [i] ["description"];
				jsonItem.moreApps [i].packageName = moreApps [i] ["packagename"];
				jsonItem.moreApps [i].icon = moreApps [i] ["icon"];
				jsonItem.moreApps [i].url_store = moreApps [i] ["url_store"];

				jsonItem.moreApps [i].banner = moreApps [i] ["banner"];
				jsonItem.moreApps [i].thumbnail = moreApps [i] ["thumbai"];
				jsonItem.moreApps [i].popup = moreApps [i] ["popup"];
			}
		}
	}

	/// <summary>
	/// The ad requests run only after jsonItem has been filled.
	/// </summary>
	public void JsonControl ()
	{
		ParseJson ();
		Ads.Instance.RequestAd ();
		Ads.Instance.RequestBanner ();
		Ads.Instance.ShowBanner();
	}
}
