using UnityEngine;
using GameExtention;

namespace UI
{
	/// <summary>
	/// ボタンとイベントの組
	/// </summary>
	[System.Serializable]
	public class ButtonObj
	{
		[SerializeField]
		private UIBasicSprite button;

		private EventDelegate.Callback callback;

		/// <summary>
		/// ボタンの描画可否
		/// </summary>
		/// <param name="iscolor">If set to <c>true</c> iscolor.</param>
		/// <param name="value">If set to <c>true</c> value.</param>
		public void SetActive(bool iscolor, bool value)
		{
			MyExtention.SetActive(button, iscolor, value);
		}

		/// <summary>
		/// イベントセット
		/// </summary>
		/// <param name="_callback">Callback.</param>
		public void SetEvent(EventDelegate.Callback _callback)
		{
			callback = _callback;
		}

		/// <summary>
		/// イベント実行
		/// </summary>
		public void EventExecute()
		{
			if(callback != null)
			{
				callback();
			}
		}
	}
}
