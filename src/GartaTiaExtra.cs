/*
 * Holds a single channel string for the app, set through the constructor.
 */
using UnityEngine;

public class GartaTiaExtra
{
	public string appChannel = null;

	public GartaTiaExtra(string appChannel)
	{
		this.appChannel = appChannel;
	}
}
