using System;
using System.Collections;
using UnityEngine;

/// <summary>
/// The outside services: the internet check and the ads.
/// </summary>
public class ExternalController : MonoBehaviour
{
	public AdController AdControl = new AdController();

	// A coroutine: answers on the next frame whether the device reaches the internet.
	public IEnumerator checkInternetConnection(Action<bool> _result)
	{
		yield return null;
		_result(Application.internetReachability != NetworkReachability.NotReachable);
	}
}
