/*
 * Reports reachability as true unless Unity reports NetworkReachability.NotReachable.
 */
using UnityEngine;

public class InternetConnection {

	public static bool InternetActive()
	{
		if (Application.internetReachability == NetworkReachability.NotReachable)
		{
			return false;
		}
		else
		{
			return true;
		}
	}

}
