/*
 * Serializable structs that mirror one JSON payload: JsonDataItem groups app update info, ad unit
 * keys, ad timing settings, thumbnail odds, alternative ad network fields and a list of promoted
 * apps. If it is read with Unity's JsonUtility, public field names are matched to JSON keys, so
 * renaming a field breaks that mapping.
 */
using UnityEngine;

[System.Serializable]
public struct More_apps
{
    public string title;
    public string description;
    public string packageName;
    public string icon;
    public string url_store;
    public string banner;
    public string thumbnail;
    public string popup;
}
[System.Serializable]
public struct JsonDataItem
{
    public UpdateStatus updateStatus;
    public KeyStatus keyStatus;
    public Config_Ads configAds;
    public Thumnail_config thumbnail_config;
    public Ads_new_network adsNewNetwork;
    /// <summary>
    /// Declared as an array, so the moreApps value in the JSON is a list of objects, each shaped
    /// like More_apps.
    /// </summary>
    public More_apps[] moreApps;
}
[System.Serializable]
public struct UpdateStatus
{
    public int status;
    public int offset_show;
    public string title;
    public string description;
    public string url_store;
    public string url_store_ios;
    public int version;
}
[System.Serializable]
public struct KeyStatus
{
    public string ADMOB_idApp;
    public string ADMOB_idBanner;
    public string ADMOB_idPopup;
    public string FACEBOOK_idBanner;
    public string FACEBOOK_idPopup;
    public string FACEBOOK_idThumbai;
}
[System.Serializable]
public struct Config_Ads
{
    public int time_start_show_popup;
    public int offset_time_show_popup;
    public string ads_network;
    public int start_popup_first;
}
[System.Serializable]
public struct Thumnail_config
{
    public int random_show_thumbai_hdv;
    public int random_show_popup_hdv;
}
[System.Serializable]
public struct Ads_new_network
{
    public string banner;
    public string popup;
    public string thumbnail;
}
