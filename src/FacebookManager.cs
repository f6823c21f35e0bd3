/*
 * Runs the game's social features through the Facebook SDK: a friends leaderboard, a link share
 * with an eight-hour cooldown, friend invites and a fan page like check, most of which pay coins
 * into the Money key of PlayerPrefs. Button handlers check connectivity, log in when needed and
 * hand off to SDK callbacks, which build rows from prefabs or grant rewards and show a coin effect
 * that Update hides after 2.2 seconds. Invited names are kept in tempFriendsInvited and saved as
 * JSON with a day-month-year-hour stamp. They are reloaded before each invite load so recent
 * invitees stay hidden.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using Facebook.Unity;
using System.Linq;
using System;
using System.IO;
using SimpleJSON;

public class FacebookManager : MonoBehaviour {
	public Text userName;
	public Image userPicture;
	public GameObject panelCheckConnect;

	[Header("Friends in LeaderBoard")]
	public GameObject Friend;
	public Transform content;
	public GameObject leaderBroadPanel;

	[Header("Friends in Invite")]
	public GameObject Friend_INVITE;
	public Transform content_INVITE;
	public GameObject InviteFriendPanel;
	private int numberFriendsPerLoad = 0;

	/// <summary>
	/// Names invited while their stored stamp is still recent, plus the names picked in the current
	/// invite; LoadFriends skips any row whose name is here.
	/// </summary>
	public List<string> tempFriendsInvited;
	private JSONNode JsonListFriends;
	/// <summary>
	/// Every invite row instantiated so far; SendInvite, CheckTickAll and the success callback walk
	/// this list to read toggles and hide rows.
	/// </summary>
	public List<GameObject> friendsReference;
	/// <summary>
	/// Running count of friends picked since LoadFriensToInvite last reset it; on a successful
	/// request it is paid out as coins and used to reopen slots.
	/// </summary>
	private int numberFriendRequest = 0;
	/// <summary>
	/// Size of the latest SendInvite batch, so a cancelled or failed request can remove exactly
	/// those names from the end of tempFriendsInvited.
	/// </summary>
	private int numberFriendPerRequest;


	public InnerFriendInvited[] _friendsInvited;
	private bool isLikeFanPage = false;
	private List<string> kq;
	private bool isSerachName = false;
	public Text txtaddinvite;
	/// <summary>
	/// Shared timer for whichever coin effect is visible; it resets to zero when that effect is
	/// hidden.
	/// </summary>
	float timeEffect = 0f;
	public GameObject panelload;
	private int tempRank = 0;

	[Header("Share vs Invite")]
	public string urlStore;
	public string tittle;
	public string description;
	public string image;
	private Vector3 tranformInvite;

	/// <summary>
	/// Names that already have an invite row, so a reload never creates a second row for the same
	/// friend.
	/// </summary>
	public List<string> nameFriendLoaded;
	/// <summary>
	/// Rows counted against the cap of 20 in LoadFriends.
	/// </summary>
	int numberFriendsShown = 0;

	InnerFriendInvited[] friendsInvitedToday;
	string [] dayParts;
	public Toggle tickAll;
    /// <summary>
    /// Set to false by a successful invite; Update then plays coin effect 1 once the invite panel
    /// is closed.
    /// </summary>
    bool checktickall = true;

    [Header("FanPage")]
    public string idFanpage;
	// Use this for initialization
	private void Awake() {
		// Initialises the SDK only once, so a second instance of this component does not call Init
		// again.
		if (!FB.IsInitialized)
		{
			FB.Init(() => FBInitCallback(), OnHideUnity);
		}
	}
	private void Start()
	{
		// Clears the saved invite list at startup once its stamp is older than the window
		// CheckDayRequest allows.
		ResetJson();
	}

    [Header("Effect")]
    public Transform[] tfMoney = new Transform[4];
    public GameObject[] effctMoney = new GameObject[4];
    void _EffectMoney(int number)
    {
        effctMoney[number].SetActive(true);
        effctMoney[number].transform.position = tfMoney[number].position;
    }

    // Update is called once per frame
    void Update()
    {
        // When the invite panel is closed after a successful invite, the invite coin effect is
        // shown once and the flag is reset.
        if(InviteFriendPanel.activeInHierarchy == false && checktickall == false)
        {
            _EffectMoney(1);
            checktickall = true;
        }
        // Only the first active effect in slot order advances the shared timer each frame; after
        // 2.2 seconds it is hidden and the timer restarts for the next one.
        if (effctMoney[0].activeInHierarchy)
        {
            timeEffect += Time.deltaTime;
            if (timeEffect >= 2.2f)
            {
                effctMoney[0].SetActive(false);
                timeEffect = 0;
            }
        }
        else if (effctMoney[1].activeInHierarchy)
        {
            timeEffect += Time.deltaTime;
            if (timeEffect >= 2.2f)
            {
                effctMoney[1].SetActive(false);
                timeEffect = 0;
            }
        }
        else if (effctMoney[2].activeInHierarchy)
        {
            timeEffect += Time.deltaTime;
            if (timeEffect >= 2.2f)
            {
                effctMoney[2].SetActive(false);
                timeEffect = 0;
            }
        }
        else if (effctMoney[3].activeInHierarchy)
        {
            timeEffect += Time.deltaTime;
            if (timeEffect >= 2.2f)
            {
                effctMoney[3].SetActive(false);
                timeEffect = 0;
            }
        }
    }

	/// <summary>
	/// The SDK calls this when its own UI covers or uncovers the game; setting timeScale to 0
	/// freezes time-scaled gameplay until the game is shown again.
	/// </summary>
	private void OnHideUnity(bool isGameShown)
	{
		if (!isGameShown)
		{
			// Pause the game - we will need to hide
			Time.timeScale = 0;
		}
		else
		{
			// Resume the game - we're getting focus again
			Time.timeScale = 1;
		}
	}

	//Facebook SDK
	private void FBInitCallback()
	{
		if (FB.IsInitialized)
		{
			// Signal an app activation App Event
			FB.ActivateApp();
	}
	else
	{
		Debug.LogError("Failed to Initialize the Facebook SDK");
	}
}


	/// <summary>
	/// Goes through the login steps in order: read permissions, then publish permission, then
	/// posting the score. Each callback continues the chain until SetScore runs.
	/// </summary>
	public void BtnShowLeaderBroadFacebook()
	{
		if (!InternetConnection.InternetActive())
		{
			panelCheckConnect.SetActive(true);
		}
		else if(!FB.IsLoggedIn)
		{
			List<string> perms = new List<string>() { "public_profile", "email", "user_friends", "user_likes" };
			FB.LogInWithReadPermissions(perms, AuthCallback2);
		}
		else if (!AccessToken.CurrentAccessToken.Permissions.Contains("publish_actions"))
		{
			List<string> permissionScope = new List<string>() { "publish_actions" };
			FB.LogInWithPublishPermissions(permissionScope, AuthCallback);
		}
		else
		{
			SetScore();
		}
	}

	/// <summary>
	/// Runs after the read login whatever the outcome, and always asks for publish permission next.
	/// </summary>
	private void AuthCallback2(ILoginResult result)
	{
		List<string> permissionScope = new List<string>() { "publish_actions" };
		FB.LogInWithPublishPermissions(permissionScope, AuthCallback); }

	/// <summary>
	/// Once logged in, it requests the profile and picture only for the UI targets that are
	/// assigned, then posts the score, which fetches the leaderboard next.
	/// </summary>
	private void AuthCallback(ILoginResult result)
	{if (FB.IsLoggedIn)
	{
		// Facebook API
		if (userName != null)
		{
			FB.API("/me", HttpMethod.GET, ProfileCallback);
		}
		if (userPicture != null)
		{
			FB.API("/me/picture?type=square&height=120&width=120", HttpMethod.GET, PictureCallback);
		}
		SetScore();
	}
	else
	{
		Debug.LogWarning("User cancelled login");
	}
}
private void ProfileCallback(IResult result)
{
	if (result.Error == null)
	{
	}
}

private void PictureCallback(IGraphResult result)
{
	if (result.Error == null)
	{
	}
}

/// <summary>
/// Builds one leaderboard row per entry in the "data" array, in the order the API returns them. The
/// first three rows get the Rank1 to Rank3 badges.
/// </summary>
private void GetLeaderBoardCallback(IResult result)
{
	int numberRank = 0;

            //Print
            Debug.Log(result.RawResult);
	IDictionary<string, object> dict = result.ResultDictionary;
	if (dict == null || !dict.ContainsKey("data"))
	{
		return;
	}
	// Each entry is cast to a dictionary holding a "user" object and a "score"; the score is
	// converted to int for display.
	List<object> scoreList = (List<object>)(dict["data"]);
	foreach (object score in scoreList)
	{
		Dictionary<string, object> entry = (Dictionary<string, object>)score;
		Dictionary<string, object> user = (Dictionary<string, object>)entry["user"];
		string userId = user["id"].ToString();
		string userName = user["name"].ToString();
		int userScore = Convert.ToInt32(entry["score"]);

        	numberRank++;

        	GameObject myFriend = Instantiate(Friend, content);

        	myFriend.transform.Find("Name").GetComponent<Text>().text = userName;
        	myFriend.transform.Find("Score").GetComponent<Text>().text = userScore.ToString();

            //GetAvatarFriendFB
            FB.API(user["id"].ToString() + "/picture?type=square&height=80&width=80", HttpMethod.GET, delegate (IGraphResult pictureresult) {
              	if (pictureresult.Error == null)
              	{
              		myFriend.transform.Find("AvatarBox").Find("Avatar").GetComponent<Image>().sprite = Sprite.Create(pictureresult.Texture, new Rect(0, 0, 80, 80), new Vector2());
              	}

              });

            if (numberRank == 1)
            {
            	myFriend.transform.Find("Rank1").gameObject.SetActive(true);
            }
            else if (numberRank == 2)
            {
            	myFriend.transform.Find("Rank2").gameObject.SetActive(true);
            }
            else if (numberRank == 3)
            {
            	myFriend.transform.Find("Rank3").gameObject.SetActive(true);
            }
            // Activated inside the loop, so the panel opens only when at least one entry was
            // returned.
            leaderBroadPanel.SetActive(true);
        }
    }

    /// <summary>
    /// Posts the locally stored best score, and its callback then fetches the top ten app scores,
    /// so the leaderboard includes this player's latest score.
    /// </summary>
    public void SetScore ()
    {
		Debug.Log(PlayerPrefs.GetInt("score"));

		Dictionary<string, string> score = new Dictionary<string, string>();

		score["score"] = PlayerPrefs.GetInt("score").ToString();

		FB.API("/me/scores", HttpMethod.POST, SetScoreCallback, score);


	}

	private void SetScoreCallback(IResult result)
	{
		FB.API("/app/scores?fields=score,user.limit(10)", HttpMethod.GET, GetLeaderBoardCallback,null);
	}

    public void BtnCloseLeaderBoard()
    {
        // Removes the rows by tag rather than through a list, which assumes the Friend prefab
        // carries the FriendLeaderBoard tag.
        GameObject[] friends = GameObject.FindGameObjectsWithTag("FriendLeaderBoard");
        foreach (GameObject friend in friends)
        {
            Destroy(friend);
        }
        leaderBroadPanel.SetActive(false);
    }

    /// <summary>
    /// Uses the store link, title and description from the remote config when GetJson has loaded
    /// one, and built-in values otherwise.
    /// </summary>
    private void Share()
    {
    	if (GetJson.Instance.jsonItem.updateStatus.url_store != null)
    	{
    		urlStore = GetJson.Instance.jsonItem.updateStatus.url_store;
    		tittle = GetJson.Instance.jsonItem.updateStatus.title;
    		description = GetJson.Instance.jsonItem.updateStatus.description;
    		image = "http://i.imgur.com/zkYlB.jpg";
    	} else
    	{
    		urlStore = "https://play.google.com/store/apps/details?id=com.elleza.flappyball";
    		tittle = "Game hay vl";
    		description = "Game max hay ! ahihi !";
    		image = "http://i.imgur.com/zkYlB.jpg";
    	}
    	FB.ShareLink(new Uri(urlStore), tittle, description, new Uri(image), ShareCallback);
    }
    public void BtnShare()
    {
    	if (!InternetConnection.InternetActive())
    	{
    		panelCheckConnect.SetActive(true);
    	}
    	else
    	{
    		// 28800 seconds is eight hours, the same span as the AddHours(8) used for the message.
    		// For example, after a share at hour 10, a tap at hour 15 reports the time left until
    		// hour 18.
    		string _timeShare = DateTime.Now.ToString();
    		if (PlayerPrefs.HasKey("timeShare"))
    		{
    			_timeShare = PlayerPrefs.GetString("timeShare");
    		} else
    		{
    			Share();
    			return;
    		}

    		if (ZTimeManager.CaculateTime(DateTime.Parse(_timeShare), DateTime.Now) >= 28800)
    		{
    			Share();
    		} else
    		{
    			DateTime temp = DateTime.Parse(_timeShare).AddHours(8);
    			ShowDialog.Instance.ShowDialogMessage("Try again after " + ZTimeManager.ShowTime(ZTimeManager.CaculateTime(DateTime.Now, temp)));
    		}
    	}
    }

    private void ShareCallback(IResult result)
    {
        // The cooldown stamp and the reward are recorded only for a share that completed and was
        // not cancelled, so an aborted share can be retried at once.
        if (result.Error == null && result.Cancelled==false)
        {
            PlayerPrefs.SetInt("Money", PlayerPrefs.GetInt("Money") + Const._moneysharefb);
            _EffectMoney(2);
            string _timeShare = DateTime.Now.ToString();
            PlayerPrefs.SetString("timeShare", _timeShare);
        }
    }
    /// <summary>
    /// Resets the per-session invite count and merges the saved recent invitees into
    /// tempFriendsInvited before asking for up to 500 invitable friends.
    /// </summary>
    public void LoadFriensToInvite ()
    {
    	if (!InternetConnection.InternetActive())
    	{
    		panelCheckConnect.SetActive(true);
    	}
    	else
    	{
    		panelload.SetActive(true);
			numberFriendRequest = 0;
			LoadGameData();

			if (FB.IsLoggedIn)
			{
				FB.API("me/invitable_friends?pretty=0%2Cfields&limit=500", HttpMethod.GET, GetFriendsCallBack);
			}
			else
			{
				List<string> permissionScope = new List<string>() { "public_profile", "user_friends", "email" };
				// Login runs first; LogInFriendCallBack calls this method again on success, which
				// then takes the API branch.
				FB.LogInWithReadPermissions(permissionScope, LogInFriendCallBack);
			}
		}
	}

	private void LogInFriendCallBack(ILoginResult result)
	{
		Debug.Log(result.RawResult);
		if(result.Error == null && FB.IsLoggedIn == true)
		{
			LoadFriensToInvite();
		}
	}

	private void GetFriendsCallBack(IResult result)
	{
		// The panel opens even when the response cannot be parsed; in that case LoadFriends is not
		// called, so the loading overlay stays up.
		InviteFriendPanel.SetActive(true);
		JsonListFriends = JSON.Parse(result.RawResult.ToString());
		Debug.Log(JsonListFriends);
		if (JsonListFriends != null)
		{
			LoadFriends();    	
		}
	}

    void LoadFriends()
    {
    	Debug.Log(numberFriendsShown);
		// Moves the list back to the top before adding rows.
		content_INVITE.transform.position = new Vector3(content_INVITE.transform.position.x, 0f, content_INVITE.transform.position.z);
    	JSONNode jsonFriends = JsonListFriends["data"];

    	for (int i = 0; i < jsonFriends.Count; i++)
    	{
    		// A friend gets a row only when not recently invited, not already shown and while
    		// fewer than 20 rows are counted. After inviting 5, numberFriendsShown becomes 15, so
    		// the next load adds up to 5 new rows.
    		if (!tempFriendsInvited.Contains(jsonFriends[i]["name"])
    			&& !nameFriendLoaded.Contains(jsonFriends[i]["name"]) && numberFriendsShown < 20)
    		{
    			GameObject myFriends = Instantiate(Friend_INVITE, content_INVITE);
    			
    			myFriends.transform.Find("Name").GetComponent<Text>().text = jsonFriends[i]["name"];
    			myFriends.transform.Find("Id").GetComponent<Text>().text = jsonFriends[i]["id"];
    			StartCoroutine(LoadAvatarFriends(jsonFriends[i]["picture"]["data"]["url"], myFriends.transform.Find("Avatar").GetComponent<Image>()));
    			friendsReference.Add(myFriends);
    			nameFriendLoaded.Add(jsonFriends[i]["name"]);
    			numberFriendsShown++;
    		}
    	}
    	panelload.SetActive(false);
    }
    IEnumerator LoadAvatarFriends(string _url, Image image)
    {
    	WWW www = new WWW(_url);
    	yield return www;
    	// The sprite covers the whole downloaded texture, whatever size the server returns.
    	image.sprite = Sprite.Create(www.texture, new Rect(0, 0, www.texture.width, www.texture.height), new Vector2(0, 0));
    	www.Dispose();
    }
    /// <summary>
    /// Wraps the list as a lazily enumerated sequence for FB.AppRequest.
    /// </summary>
    public IEnumerable<string> EnumerateFriends(List<string> lst)
    {
    	foreach (var line in lst)
    	{
    		yield return line;
    	}
    }

    public void SendInvite ()
    {
    	List<string> selectedFriends = new List<string>();

    	// Without "tick all", only rows with their toggle on are sent, and every toggle is cleared
    	// afterwards. With it, every visible row is sent and toggles are left as they are.
    	if(tickAll.isOn == false)
    	{
    		for (int i = 0; i < friendsReference.Count; i++)
    		{
    			if(friendsReference[i].transform.Find("Toggle").GetComponent<Toggle>().isOn == true)
    			{
    				selectedFriends.Add(friendsReference[i].transform.Find("Id").GetComponent<Text>().text);

        		//Push to Json
    				tempFriendsInvited.Add(friendsReference[i].transform.Find("Name").GetComponent<Text>().text);
    			}
    			friendsReference[i].transform.Find("Toggle").GetComponent<Toggle>().isOn = false;
    		}
    	}
    	else
    	{
    		for (int i = 0; i < friendsReference.Count; i++)
    		{
    			if(friendsReference[i].activeSelf)
    			{
    				selectedFriends.Add(friendsReference[i].transform.Find("Id").GetComponent<Text>().text);
        		//Push to Json
    				tempFriendsInvited.Add(friendsReference[i].transform.Find("Name").GetComponent<Text>().text);
    			}
    		}
    	}

    	// The count accumulates across invites until the next load, and the batch size is kept
    	// separately for rollback.
    	numberFriendRequest = numberFriendRequest + selectedFriends.Count;
    	numberFriendPerRequest = selectedFriends.Count;

    	// Sized to the full name list so that SendDataJson can write one entry per remembered
    	// name.
    	_friendsInvited = new InnerFriendInvited[tempFriendsInvited.Count];

    	IEnumerable<string> friendInvited = EnumerateFriends(selectedFriends);
    	FB.AppRequest("Game Snake vs Block", friendInvited, null, null, null, GetJson.Instance.jsonItem.updateStatus.url_store, "Game Snake vs Block !!!", SendInviteCallBack);
    }


    private void SendInviteCallBack(IAppRequestResult result)
    {
    	if (result.Cancelled)
    	{
    		Debug.Log("Challenge cancelled");
    		numberFriendRequest = 0;
        	// Removes the names this batch appended, since they were added before the request was
        	// confirmed.
        	tempFriendsInvited.RemoveRange(tempFriendsInvited.Count - numberFriendPerRequest, numberFriendPerRequest);
    	}
    	else if (!String.IsNullOrEmpty(result.Error))
    	{
    		Debug.Log("Challenge error"+ result.Error);
    		numberFriendRequest = 0;
        	tempFriendsInvited.RemoveRange(tempFriendsInvited.Count - numberFriendPerRequest, numberFriendPerRequest);
    	}
    	else if (!String.IsNullOrEmpty(result.RawResult))
    	{
    		Debug.Log(result.RawResult);
    		Debug.Log("Invite success: " + numberFriendRequest);

    		// Frees as many row slots as friends were invited, so the next LoadFriends can fill
    		// the gap up to 20.
    		numberFriendsShown = 20 - numberFriendRequest;
    		InviteFriendPanel.SetActive(false);
			tickAll.isOn = false;
    		// One coin per invited friend; the accumulated count is paid out and then reset.
    		PlayerPrefs.SetInt("Money", PlayerPrefs.GetInt("Money") + numberFriendRequest);

    		txtaddinvite.text = numberFriendRequest.ToString();
    		checktickall = false;
    		numberFriendRequest = 0;

        	//Xoa ban nguoi vua Invite
        	SendDataJson();
        	// Hides every row whose name is now in the invited list and clears its toggle, so
        	// "tick all" will not pick it again.
        	for (int i = 0; i < friendsReference.Count; i++)
        	{
        		for (int j = 0; j < tempFriendsInvited.Count; j++)
        		{
        			if(friendsReference[i].transform.Find("Name").GetComponent<Text>().text == tempFriendsInvited[j])
        			{
        				friendsReference[i].SetActive(false);
        				friendsReference[i].transform.Find("Toggle").GetComponent<Toggle>().isOn = false;
        			}

        		}
        	}
        }
    }


    /// <summary>
    /// Every entry receives the current stamp, including names reloaded from an earlier save, so
    /// saving refreshes their dates. The format is day-month-year-hour without zero padding, for
    /// example hour 14 is written as "14".
    /// </summary>
    private void SendDataJson()
    {
    	for (int i = 0; i < tempFriendsInvited.Count; i++)
    	{
    		_friendsInvited[i] = new InnerFriendInvited();

    		_friendsInvited[i].name = tempFriendsInvited[i];
    		_friendsInvited[i].dayRequest = DateTime.Now.Day + "-" + DateTime.Now.Month + "-" + DateTime.Now.Year + "-" + DateTime.Now.Hour;
    	}
    	string data = JsonHelper.ToJson<InnerFriendInvited>(_friendsInvited, true);

        SaveData(data);

    }

    void SaveData(string data)
    {
    	PlayerPrefs.SetString("dataToJson", data);
    }

    string GetData ()
    {
    	if (PlayerPrefs.HasKey("dataToJson"))
    	{
    		return PlayerPrefs.GetString("dataToJson");
    	}
    	// With nothing saved, a single placeholder entry is returned whose year is earlier than
    	// the current year, so CheckDayRequest treats it as expired.
    	return "{\"data\":[{\"name\":\"a\",\"dayRequest\":\"1-1-1017-23\"}]}";
    }
    void LoadGameData()
    {
    	string loadedData = GetData();

        Debug.Log(loadedData);
    	// Parses the saved JSON back into entries.
    	friendsInvitedToday = JsonHelper.FromJson<InnerFriendInvited>(loadedData);

    	for (int i = 0; i < friendsInvitedToday.Length; i++)
    	{
    		if (friendsInvitedToday[0].dayRequest == string.Empty)
    		{
    			continue;
    		}

    		// The date test uses the first entry's stamp for every name, which matches
    		// SendDataJson giving all entries the same stamp. A name is added only while that
    		// stamp counts as recent and the name is not already in the list.
    		if(CheckDayRequest(friendsInvitedToday[0].dayRequest) == false
    			&& tempFriendsInvited.Contains(friendsInvitedToday[i].name) == false)
    		{
    			tempFriendsInvited.Add(friendsInvitedToday[i].name);
    		}

    	}
    }
    /// <summary>
    /// When the first saved stamp has expired, the store is overwritten with one placeholder entry
    /// dated in an earlier year, so no earlier invitees are carried over.
    /// </summary>
    void ResetJson ()
    {
    	string loadedData = GetData();
    	friendsInvitedToday = JsonHelper.FromJson<InnerFriendInvited>(loadedData);
    	if(CheckDayRequest(friendsInvitedToday[0].dayRequest) == true )
    	{
    		Debug.Log("Reset Data Invite");
    		InnerFriendInvited [] resetFriends = new InnerFriendInvited[1];
	    	resetFriends[0] = new InnerFriendInvited();
	    	resetFriends[0].name = "a";
	    	resetFriends[0].dayRequest = "1-1-2001-1";
	    	string resetData = JsonHelper.ToJson<InnerFriendInvited>(resetFriends, true);
    		SaveData(resetData);
    	}
    }

    /// <summary>
    /// Returns true when the stamp counts as expired: an earlier year, an earlier month of this
    /// year, an earlier day of this month, or the same day with the stored hour plus 8 below the
    /// current hour. For example, stored hour 10 is expired at hour 19 (18 &lt; 19) but not at hour
    /// 18. A later month or day returns false.
    /// </summary>
    bool CheckDayRequest(string _day)
    {
    	// Splitting gives the parts in the order day, month, year, hour, as SendDataJson writes
    	// them.
    	for (int i = 0; i < _day.Length; i++)
    	{
    		dayParts = _day.Split('-');
    	}
    	if(int.Parse(dayParts[2]) == DateTime.Now.Year)
    	{
    		if(int.Parse(dayParts[1]) < DateTime.Now.Month)
    		{
    			return true;
    		}
    		else if (int.Parse(dayParts[1]) == DateTime.Now.Month)
    		{
    			if(int.Parse(dayParts[0]) < DateTime.Now.Day)
    			{
    				return true;
    			} else if (int.Parse(dayParts[0]) == DateTime.Now.Day)
    			{
    				if(int.Parse(dayParts[3]) + 8 < DateTime.Now.Hour)
    				{
    					return true;
    				}
    				return false;
    			}
    			return false;
    		}
    	} else
    	{
    		if (int.Parse(dayParts[2]) < DateTime.Now.Year)
    		{
    			return true;
    		}
    		return false;
    	}
    	return false;
    }

    /// <summary>
    /// Copies the master toggle onto every visible row; hidden, already-invited rows are left
    /// unchanged.
    /// </summary>
    public void CheckTickAll ()
    {
    	if(tickAll.isOn == true)
    	{
    		for (int i = 0; i < friendsReference.Count; i++)
    		{
    			if(friendsReference[i].activeSelf == true)
    			{
    				friendsReference[i].transform.Find("Toggle").GetComponent<Toggle>().isOn = true;
    			}
    		}
    	} 
    	if (tickAll.isOn == false)
    	{
    		for (int i = 0; i < friendsReference.Count; i++)
    		{
    			if(friendsReference[i].activeSelf == true)
    			{
    				friendsReference[i].transform.Find("Toggle").GetComponent<Toggle>().isOn = false;
    			}
    		}
    	}

    }

    public void CheckUserLikes()
    {
    	if (!InternetConnection.InternetActive())
    	{
    		panelCheckConnect.SetActive(true);
    	}
    	else
    	{
    		// Marks that the fan page was opened, so that OnApplicationFocus checks for a like
    		// when the player returns to the game.
    		isLikeFanPage = true;
    		if (FB.IsLoggedIn)
    		{
    			// The page opens outside the game; the like is checked later, when focus comes
    			// back.
    			Application.OpenURL("https://www.facebook.com/" + idFanpage);
    		}
    		else
    		{
    			List<string> perms = new List<string>() { "public_profile", "email", "user_friends", "user_likes" };
    			FB.LogInWithReadPermissions(perms, LikeFanPageCallback);
    		}
    	}
    }
    /// <summary>
    /// An empty "data" list means the page is not liked yet. Otherwise the fan flag is saved and
    /// the like reward is paid.
    /// </summary>
    private void APICallback(IResult result)
    {

    	Debug.Log(result.RawResult);
    	if (result.Error == null)
    	{
    		IDictionary<string, object> dict = result.ResultDictionary;
            //Kết quả trả về
    		List<object> entries = (List<object>)(dict["data"]);

    		if (entries.Count == 0 || entries == null)
    		{
    			Debug.Log("Chua Like");
    		}
    		else
    		{
    			PlayerPrefs.SetString("isFan", "true");
    			PlayerPrefs.SetInt("Money", PlayerPrefs.GetInt("Money") + Const._moneylikefb);
                _EffectMoney(3);
            }
        }
    }
    /// <summary>
    /// After a successful login, CheckUserLikes runs again and this time opens the page.
    /// </summary>
    void LikeFanPageCallback(ILoginResult result)
    {
    	if (FB.IsLoggedIn)
    	{
    		CheckUserLikes();
    	}
    }



    /// <summary>
    /// Waits one second after focus returns before querying likes, and queries only while the saved
    /// fan flag is missing or "false", so the reward is paid once.
    /// </summary>
    IEnumerator CheckFBLikeFanPage()
    {
    	yield return new WaitForSeconds(1);
    	if (PlayerPrefs.GetString("isFan") == "false" || PlayerPrefs.HasKey("isFan") == false)
    	{
    		Debug.Log("Deo Sang");
    		FB.API("/me/likes/" + idFanpage, HttpMethod.GET, APICallback);
    	}
    	else if (PlayerPrefs.GetString("isFan") == "true")
    	{
    		Debug.Log("Like roi ma van click!");
    	}
    }
    void OnApplicationFocus(bool hasFocus)
    {

    	// The flag is cleared at once, so later focus changes do not start another check.
    	if (isLikeFanPage == true && hasFocus == true)
    	{
    		StartCoroutine(CheckFBLikeFanPage());
    		isLikeFanPage = false;
    	}
    }
    /// <summary>
    /// Pays a fixed 50 coins for a completed purchase and shows the purchase coin effect.
    /// </summary>
    public void InAppSuccess ()
    {
    	Debug.Log("Mua thanh cong !!! ahihi");
    	PlayerPrefs.SetInt("Money", PlayerPrefs.GetInt("Money") + 50);
        _EffectMoney(0);
    }
}
