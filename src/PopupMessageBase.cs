using System;
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Shows one popup at a time. A request made while a popup is showing waits in a queue, and the
/// next one is shown when the current one is closed by one of its buttons.
/// </summary>
public abstract class PopupMessageBase : MonoBehaviour
{
	public class PopupInfo
	{
		public string title;
		public Sprite icon;
		public string message;
		public string buttonText;
		public PopupWindowContainer.PopupIDs popupId;
		public Action onConfirm;
		public Action onCancel;
		public Action<GameObject> onModelSpawned;

		/// <summary>
		/// A null text leaves the one authored in the layout.
		/// </summary>
		public PopupInfo(string _title, Sprite _icon, string _message, string _buttonText, PopupWindowContainer.PopupIDs _popupId,
			Action _onConfirm = null, Action _onCancel = null, Action<GameObject> _onModelSpawned = null)
		{
			title = _title;
			icon = _icon;
			message = _message;
			buttonText = _buttonText;
			popupId = _popupId;
			onConfirm = _onConfirm;
			onCancel = _onCancel;
			onModelSpawned = _onModelSpawned;
		}
	}

	private List<PopupInfo> queue = new List<PopupInfo>();

	private PopupInfo current;

	protected abstract PopupWindowContainer ShowContainer(PopupWindowContainer.PopupIDs _popupId);

	protected abstract void Show();

	protected abstract void Hide();

	protected abstract bool IsShowing();

	/// <summary>
	/// Shows the layout with its authored texts.
	/// </summary>
	public void PopupOrQueue(PopupWindowContainer.PopupIDs _popupId)
	{
		PopupOrQueue(new PopupInfo(null, null, null, null, _popupId));
	}

	/// <summary>
	/// Shows the popup now, or queues it if one is showing. With _jumpQueue it goes ahead of the
	/// waiting popups, but still after the one showing.
	/// </summary>
	public void PopupOrQueue(PopupInfo _info, bool _jumpQueue = false)
	{
		if (_jumpQueue)
		{
			queue.Insert(0, _info);
		}
		else
		{
			queue.Add(_info);
		}
		ShowNext();
	}

	private void ShowNext()
	{
		if (queue.Count == 0 || IsShowing())
		{
			return;
		}

		current = queue[0];
		queue.RemoveAt(0);

		PopupWindowContainer container = ShowContainer(current.popupId);
		if (container != null)
		{
			SetText(container.titleText, current.title);
			SetText(container.messageText, current.message);
			SetText(container.buttonText, current.buttonText);
			if (container.icon && current.icon)
			{
				container.icon.sprite = current.icon;
			}
			if (container.confirmButton)
			{
				container.confirmButton.onClick.RemoveListener(Confirm);
				container.confirmButton.onClick.AddListener(Confirm);
			}
			if (container.cancelButton)
			{
				container.cancelButton.onClick.RemoveListener(Cancel);
				container.cancelButton.onClick.AddListener(Cancel);
			}
		}

		Show();

		if (container != null && container.modelSpawner && current.onModelSpawned != null)
		{
			current.onModelSpawned(container.modelSpawner.GetSpawnedObjectOrSpawnIfNotYetSpawned());
		}
	}

	private static void SetText(UnityEngine.UI.Text _text, string _value)
	{
		if (_text && _value != null)
		{
			_text.text = _value;
		}
	}

	private void Confirm()
	{
		Close(true);
	}

	private void Cancel()
	{
		Close(false);
	}

	/// <summary>
	/// Hides the popup, runs the pressed button's callback once, then shows the next waiting popup
	/// unless the callback already opened one.
	/// </summary>
	private void Close(bool _confirmed)
	{
		PopupInfo closed = current;
		current = null;
		Hide();

		Action callback = _confirmed ? closed.onConfirm : closed.onCancel;
		if (callback != null)
		{
			callback();
		}
		ShowNext();
	}
}
