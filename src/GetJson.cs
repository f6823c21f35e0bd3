using System;
using System.Collections;
using System.Collections.Generic;
using SimpleJSON;
using UnityEngine;

public class GetJson : MonoBehaviour
{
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
      
		yield return _JsonData;

		JsonControl ();
		Debug.Log (_JsonData.text);
	}

	private void ParseJson ()
	{
		JSONNode jSon = JSON.Parse (JsonData.text);

		if (jSon != null) {
			JSONNode update = jSon ["update"];
			// UPDATE STATUS
			jsonItem.updateStatus.status = update ["status"].AsInt;
			jsonItem.updateStatus.offset_show = update ["offset_show"].AsInt;

			jsonItem.updateStatus.title = (string)update ["title"];
			jsonItem.updateStatus.description = (string)update ["description"];
			jsonItem.updateStatus.url_store = (string)update ["url_store"];
			jsonItem.updateStatus.url_store_ios = (string)update ["url_store_ios"];

			jsonItem.updateStatus.version = update ["version"].AsInt;

			//Key STATUS
			JSONNode key = jSon ["key"];

			jsonItem.keyStatus.ADMOB_idApp = (string)key ["admob"] ["appid"];
			jsonItem.keyStatus.ADMOB_idBanner = (string)key ["admob"] ["banner"];
			jsonItem.keyStatus.ADMOB_idPopup = (string)key ["admob"] ["popup"];

			jsonItem.keyStatus.FACEBOOK_idBanner = (string)key ["facebook"] ["banner"];
			jsonItem.keyStatus.FACEBOOK_idPopup = (string)key ["facebook"] ["popup"];
			jsonItem.keyStatus.FACEBOOK_idThumbai = (string)key ["facebook"] ["thumbai"];

			// CONFIG AD
			JSONNode configAds = jSon ["config_ads"];

			jsonItem.configAds.time_start_show_popup = configAds ["time_start_show_popup"].AsInt;
			jsonItem.configAds.offset_time_show_popup = configAds ["offset_time_show_popup"].AsInt;
			jsonItem.configAds.ads_network = (string)configAds ["ads_network"];
			jsonItem.configAds.start_popup_first = configAds ["start_popup_first"].AsInt;
		
			// ADS NETWORK
			JSONNode adsNewNetwork = jSon ["ads_network_new"];

			jsonItem.adsNewNetwork.banner = (string)adsNewNetwork ["banner"];
			jsonItem.adsNewNetwork.popup = (string)adsNewNetwork ["popup"];
			jsonItem.adsNewNetwork.thumbnail = (string)adsNewNetwork ["thumbai"];

			//THUMNAIL

			JSONNode thumbConfig = jSon ["thumnail_config"];

			jsonItem.thumbnail_config.random_show_popup_hdv = thumbConfig ["random_show_popup_hdv"].AsInt;
			jsonItem.thumbnail_config.random_show_thumbai_hdv = thumbConfig ["random_show_thumbai_hdv"].AsInt;

			//MORE GAME

			JSONNode moreApps = jSon ["more_apps"];

			jsonItem.moreApps = new More_apps[moreApps.Count];
	
		for (int i = 0; i < jsonItem.moreApps.Length; i++) {
				jsonItem.moreApps [i].title = (string)moreApps [i] ["title"];
				jsonItem.moreApps [i].description = (string)moreApps [i] ["description"];
				jsonItem.moreApps [i].packageName = (string)moreApps [i] ["packagename"];
				jsonItem.moreApps [i].icon = (string)moreApps [i] ["icon"];
				jsonItem.moreApps [i].url_store = (string)moreApps [i] ["url_store"];

				jsonItem.moreApps [i].banner = (string)moreApps [i] ["banner"];
				jsonItem.moreApps [i].thumbnail = (string)moreApps [i] ["thumbai"];
				jsonItem.moreApps [i].popup = (string)moreApps [i] ["popup"];
			}
		}
	}

	public void JsonControl ()
	{
		ParseJson ();
		Ads.Instance.RequestAd ();
		Ads.Instance.RequestBanner ();
		Ads.Instance.ShowBanner();
	}
}
