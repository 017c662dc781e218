using UnityEngine;
using System.Collections.Generic;
using System.Linq;

namespace UI
{
	public class UIManager : MonoBehaviour 
	{
		[SerializeField]
		private Transform upobj_parent;

		/// <summary>
		/// Gets the upobj parent.
		/// </summary>
		/// <value>The upobj parent.</value>
		public Transform GetUpobjParent
		{
			get { return upobj_parent; }
		}

		/// <summary>
		/// Gets the UI camera.
		/// </summary>
		/// <value>The UI camera.</value>
		public UICamera GetUICamera
		{
			get;
			private set;
		}

		/// <summary>
		/// Gets the tool bar.
		/// </summary>
		/// <value>The tool bar.</value>
		public UIToolBar ToolBar
		{
			get;
			private set;
		}
			
		/// <summary>
		/// Gets the menu.
		/// </summary>
		/// <value>The menu.</value>
		public UIMenu GetMenu
		{
			get;
			private set;
		}

		/// <summary>
		/// Gets the stage clear.
		/// </summary>
		/// <value>The stage clear.</value>
		public UIStageClear GetStageClear
		{
			get;
			private set;
		}

		/// <summary>
		/// 初期化
		/// </summary>
		void Awake()
		{
			if(GetUICamera == null)
			{
				GetUICamera = transform.GetComponentInChildren<UICamera>();
			}

			if(ToolBar == null)
			{
				ToolBar = transform.GetComponentInChildren<UIToolBar>();
			}

			if(GetMenu == null)
			{
				GetMenu = transform.GetComponentInChildren<UIMenu>();
			}

			if(GetStageClear == null)
			{
				GetStageClear = transform.GetComponentInChildren<UIStageClear>();
			}
		}

		/// <summary>
		/// Inits the specified manager.
		/// </summary>
		/// <param name="manager">Manager.</param>
		public void Init(BaseGameManager manager)
		{
			List<IUIObject> list = transform.GetComponentsInChildren<IUIObject>().ToList();

			list.ForEach(item => item.Init(manager));

			SetEvent(manager);
		}
		
		// <summary>
		/// イベントセット
		/// </summary>
		/// <param name="manager">Manager.</param>
		private void SetEvent(BaseGameManager manager)
		{
			// 画面下の左右
			ToolBar.Bottombar.LeftArrow.SetEvent(manager.StageLeftMove);
			ToolBar.Bottombar.RightArrow.SetEvent(manager.StageRightMove);

			// 上画面のクロース
			ToolBar.Bottombar.UpClose.SetEvent(manager.UpScreenClose);

			// ToolBar
			ToolBar.Topbar.Home.SetEvent(() => 
			{
				GetMenu.OnMenu();

				ToolBar.IsToolBarActive(ToolBarType.All, false);
			});

			ToolBar.Topbar.Select.SetEvent(GetStageClear.OnSelect);

			// UIMenu
			GetMenu.SetHomeEvent(GetStageClear.OnHome);

			GetMenu.SetSelectEvent(GetStageClear.OnSelect);

			GetMenu.SetBackEvent(() => 
			{
				ToolBar.IsToolBarActive(ToolBarType.All, true);
			});

			GetMenu.SetHintEvent(null);

			GetMenu.SetAnswerEvent(null);
		}
	}
}
