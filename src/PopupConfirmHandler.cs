/*
 * Holds a popup's title and message and two callbacks; confirming or cancelling runs the matching
 * callback, if one is set, and then destroys the popup's GameObject.
 */
using System;
using UnityEngine;

public class PopupConfirmHandler : MonoBehaviour
{
	public string Title;
	public string Message;

	private Action _onConfirm;
	private Action _onCancel;

	public void SetText(string title, string message)
	{
		Title = title;
		Message = message;
	}

	public void SetCallBacks(Action onConfirm, Action onCancel)
	{
		_onConfirm = onConfirm;
		_onCancel = onCancel;
	}

	public void OnConfirm()
	{
		Close(_onConfirm);
	}

	public void OnCancel()
	{
		Close(_onCancel);
	}

	private void Close(Action callback)
	{
		if (callback != null)
		{
			callback.Invoke();
		}
		Destroy(gameObject);
	}
}
