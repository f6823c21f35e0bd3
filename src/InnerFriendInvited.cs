/*
 * Serializable name and day-month-year-hour stamp kept for each invited friend.
 */
using System;

[Serializable]
public class InnerFriendInvited
{
	public string name;
	public string dayRequest;
}
