using System;
using System.Collections;
using System.Collections.Generic;

using EscapeSystem;
using UI;

using UnityEngine;


/// <summary>
/// GameStage04
/// </summary>
public class GameStage04 : BaseGameManager
{
	/// <summary> up event. </summary>
	private List<UpObjEvent> updoorkeys = new List< UpObjEvent >();

	private List< UpObjEvent >	upwhiteshelf_kinnikus		= new List<UpObjEvent>();

	/// <summary> The upkinnikus. </summary>
	private List<UpObjEvent>	upkinnikus					= new List<UpObjEvent>();

	/// <summary> The upfreezer_kinnikus. </summary>
	private List<UpObjEvent>	upfreezer_kinnikus			= new List<UpObjEvent>();

	/// <summary> The upbs_kinnikus. </summary>
	private List<UpObjEvent>	upbs_kinnikus				= new List<UpObjEvent>();

	/// <summary> The bgwhiteshelf_kinniku. </summary>
	private BgObjEvent			bgwhiteshelf_kinniku;
	private BgObjEvent			bgblackshelf_icekinniku;


	/// <summary>
	/// init this instance.
	/// </summary>
	protected override IEnumerator IInit()
	{
		yield return StartCoroutine(base.IInit());

		// add MethodEvent.

		GetCommonMethod.SetEvent("冷蔵庫の下扉(開ける)", OnFreezerBottom);


		// init object components.
		bgwhiteshelf_kinniku	= GetBgObj.GetBgObjEvent( "02", "筋肉" );
		bgblackshelf_icekinniku	= GetBgObj.GetBgObjEvent( "02", "筋肉の氷像置いた" );
		upwhiteshelf_kinnikus.Add(GetUpScreen.GetUpObjEvent( "白い棚", "筋肉取得" ));
		upwhiteshelf_kinnikus.Add(GetUpScreen.GetUpObjEvent( "白い棚", "筋肉取得後" ));
		upwhiteshelf_kinnikus.Add(GetUpScreen.GetUpObjEvent("白い棚の引き出し(俯瞰)", "筋肉取得"));
		upwhiteshelf_kinnikus.Add(GetUpScreen.GetUpObjEvent("白い棚の引き出し(俯瞰)", "筋肉取得後"));
		// Other methods index upkinnikus by position, so keep this order: 0 表, 1 裏(蓋有り), 2 裏(蓋無し),
		// 3 裏(水入り), 4 裏(氷入り).
		upkinnikus.Add(GetUpScreen.GetUpObjEvent( "筋肉の像(アイテム)", "表" ));
		upkinnikus.Add(GetUpScreen.GetUpObjEvent( "筋肉の像(アイテム)", "裏(蓋有り)" ));
		upkinnikus.Add(GetUpScreen.GetUpObjEvent( "筋肉の像(アイテム)", "裏(蓋無し)" ));
		upkinnikus.Add(GetUpScreen.GetUpObjEvent( "筋肉の像(アイテム)", "裏(水入り)" ));
		upkinnikus.Add(GetUpScreen.GetUpObjEvent( "筋肉の像(アイテム)", "裏(氷入り)" ));
		upfreezer_kinnikus.Add(GetUpScreen.GetUpObjEvent( "冷蔵庫", "筋肉を置く" ));
		upfreezer_kinnikus.Add(GetUpScreen.GetUpObjEvent( "冷蔵庫", "筋肉" ));
		upfreezer_kinnikus.Add(GetUpScreen.GetUpObjEvent( "冷蔵庫", "筋肉を置く(NONE)" ));
		upfreezer_kinnikus.Add(GetUpScreen.GetUpObjEvent( "冷蔵庫", "筋肉(NONE)" ));
		// Keep this order, since the shelf methods index by position: 0 左 置く, 1 左 氷像, 2 右 置く, 3 右
		// 像, 4 黒い棚 氷像, 5 黒い棚 像.
		upbs_kinnikus.Add(GetUpScreen.GetUpObjEvent( "黒い棚の左", "筋肉の氷像置く" ));
		upbs_kinnikus.Add(GetUpScreen.GetUpObjEvent( "黒い棚の左", "筋肉の氷像" ));
		upbs_kinnikus.Add(GetUpScreen.GetUpObjEvent( "黒い棚の右", "筋肉の像置く" ));
		upbs_kinnikus.Add(GetUpScreen.GetUpObjEvent( "黒い棚の右", "筋肉の像" ));
		upbs_kinnikus.Add(GetUpScreen.GetUpObjEvent( "黒い棚", "筋肉の氷像" ));
		upbs_kinnikus.Add(GetUpScreen.GetUpObjEvent( "黒い棚", "筋肉の像" ));
	}

	/// <summary>
	/// fade end.
	/// </summary>
	protected override IEnumerator IFadeEnd()
	{
		yield return StartCoroutine(base.IFadeEnd());
	}


	/// <summary>
	/// Get up event.
	/// </summary>
	public void OnGetDoorKey()
	{
		// door key up is hiding.
		updoorkeys.ForEach(updoorkey =>
		   updoorkey.IsActive = false);


		// get item to screem set at inventory.
		GetItem.ItemGet("St1_Item_Key","ドアの鍵", true);

		// screen blink.
		GetUpScreen.Show("ドアの鍵", true);
	}

	/// <summary>
	/// Escapes the door open.
	/// </summary>
	/// <param name="isfirst">If set to <c>true</c> isfirst.</param>
	protected override void EscapeDoorOpen(bool isfirst = true)
	{
		// The door opens only after "解錠" is set, and DoorHalfOpen sets it once both statues are on
		// the black shelf. The base call always gets false, whatever isfirst was.
		if(!Session.GetBoolean("解錠", false))	return;
		base.EscapeDoorOpen(false);
	}



	/// <summary>
	/// Gets the kinniku.
	/// </summary>
	public void OnGetKinniku ()
	{
		bgwhiteshelf_kinniku.IsActive = true;
		upwhiteshelf_kinnikus.ForEach(kinniku => {
			kinniku.IsActive = kinniku.eventtag.Contains("後");
		});

		GetItem.ItemGet("St4_Item_Man_01","筋肉の像(アイテム)", true);
		GetUpScreen.Show("筋肉の像(アイテム)", true);
	}

	/// <summary>
	/// Kinniku_02
	/// </summary>
	public void OnKinnikuFront()
	{
		// kinnikus set at inactive.
		upkinnikus.ForEach(upkinniku => {
			upkinniku.IsActive = false;
		});

		// kinniku front active.
		upkinnikus[1].IsActive = true;

		GetItem.ItemTexChange("St4_Item_Man_02", "筋肉の像(アイテム)");
	}

	/// <summary>
	/// Kinnikus the back.
	/// </summary>
	public void OnKinnikuBack()
	{
		// kinnikus set at inactive.
		upkinnikus.ForEach(upkinniku =>
		   upkinniku.IsActive = false);

		// kinniku back active.
		upkinnikus[0].IsActive = true;

		GetItem.ItemTexChange("St4_Item_Man_01", "筋肉の像(アイテム)");
	}

	/// <summary>
	/// onkinniku back up event.
	/// </summary>
	public void OnKinnikuLidOpen()
	{
		var texname = string.Empty;

		// get kinniku.
		GetItem.ItemUsed("筋肉の像(アイテム)");

		// kinnikus set at inactive.
		upkinnikus.ForEach(upkinniku =>
		   upkinniku.IsActive = false);


		// This picks the lid-open view from progress. No water shows [2], water without ice shows
		// [3], and ice before the ice statue is taken shows [4]. Once it is taken, the view is
		// back to [2].
		if(!Session.GetBoolean("水入り", false))
		{
			upkinnikus[2].IsActive = true;
			texname = "St4_Item_Man_03";
		}else if(!Session.GetBoolean("氷入り", false)){
			upkinnikus[3].IsActive = true;
			texname = "St4_Item_Man_04";
		}else if(!Session.GetBoolean("氷像ゲット", false)){
			upkinnikus[4].IsActive = true;
			texname = "St4_Item_Man_04";
		}else{
			upkinnikus[2].IsActive = true;
			texname = "St4_Item_Man_03";
		}

		GetItem.ItemGet(texname,"筋肉の像(アイテム)", true);
	}

	/// <summary>
	/// Kinnikus the lid close.
	/// </summary>
	public void OnKinnikuLidClose()
	{
		OnKinnikuFront();
	}


	/// <summary>
	/// Faucet reaction.
	/// </summary>
	public void OnFaucet()
	{
		if(Session.GetBoolean("水入り", false))	return;
		// Water fills only while the lid-open view [2] is showing and the statue item is held.
		// Repeat taps do nothing because "水入り" is checked first.
		if(!upkinnikus[2].IsActive)		return;
		if(!Session.GetBoolean("筋肉の像(アイテム)", false))	return;
		AudioController.Play("Water_01");
		Session.SetBoolean("水入り", true);

		// kinnikus set at inactive.
		upkinnikus.ForEach(upkinniku =>
		   upkinniku.IsActive = false);

		upkinnikus[3].IsActive = true;

		GetItem.ItemTexChange("St4_Item_Man_04", "筋肉の像(アイテム)");

		GetUpScreen.Show("筋肉の像(アイテム)", true);
	}

	/// <summary>
	/// Sets the freezer kinniku.
	/// </summary>
	public void OnSetFreezerKinniku()
	{
		if(Session.GetBoolean("氷入り", false))	return;
		if(!Session.GetBoolean("水入り", false))	return;
		// The statue must be showing a lid-closed view ([0] or [1]) before it goes in the freezer.
		if(!upkinnikus[0].IsActive
		   && !upkinnikus[1].IsActive)	return;

		upfreezer_kinnikus.ForEach(kinniku => {
			// This keeps only tags without "置く" visible, so entries [1] and [3] are active.
			kinniku.IsActive = !kinniku.eventtag.Contains("置く");
		});

		// set kinniku.
		Session.SetBoolean("氷入り", true);

		GetItem.ItemUsed("筋肉の像(アイテム)");
	}

	/// <summary>
	/// get kinniku.
	/// </summary>
	public void OnGetFreezerKinniku()
	{
		// in door bottom mode.
		if(Session.GetBoolean("冷蔵庫の下扉閉めた", false))
		{
			upfreezer_kinnikus.ForEach(kinniku =>
			   kinniku.IsActive = false);

			GetItem.ItemGet("St4_Item_Man_01","筋肉の像(アイテム)", true);
			// This runs after ItemGet, so the texture change and view reset apply to the item just
			// re-added.
			OnKinnikuBack();
			GetUpScreen.Show("筋肉の像(アイテム)", true);
		}
	}

	/// <summary>
	/// Ons the get icekinniku.
	/// </summary>
	public void OnGetIcekinniku()
	{
		OnKinnikuBack();

		Session.SetBoolean("氷像ゲット", true);
		GetItem.ItemGet("St4_Item_Man_05","筋肉の氷像(アイテム)", true);
		GetUpScreen.Show("筋肉の氷像(アイテム)");
	}

	// freezer bottom.
	private void OnFreezerBottom()
	{
		// The freezer toggles first, so IsBottomDoor below reads the state after this click.
		GetObjReference.GetFreezer.OnFreezerBottom();

		// The flag is set only on the first close of the bottom door after the ice is in, and it
		// is never cleared here.
		if(Session.GetBoolean("氷入り", false)
		   && !Session.GetBoolean("冷蔵庫の下扉閉めた", false)
		   && !GetObjReference.GetFreezer.IsBottomDoor)
		{
			Session.SetBoolean("冷蔵庫の下扉閉めた", true);
		}
	}


	#region black shelf

	/// <summary>
	/// Ons the black shelf left.
	/// </summary>
	public void OnBlackShelfLeft()
	{
		GetUpScreen.Show("黒い棚の左");
	}

	/// <summary>
	/// Ons the black shelf center.
	/// </summary>
	public void OnBlackShelfCenter()
	{
		GetUpScreen.Show("黒い棚の中央");
	}

	/// <summary>
	/// Ons the black shelf right.
	/// </summary>
	public void OnBlackShelfRight()
	{
		GetUpScreen.Show("黒い棚の右");
	}

	/// <summary>
	/// Ons the set ice kinniku.
	/// </summary>
	public void OnSetIceKinniku()
	{
		if(Session.GetBoolean("筋肉の氷像(アイテム)", false))
		{
			bgblackshelf_icekinniku.IsActive = true;

			upbs_kinnikus[0].IsActive = false;
			upbs_kinnikus[1].IsActive = true;
			upbs_kinnikus[4].IsActive = true;

			Session.SetBoolean("筋肉の氷像を黒い棚にセット", true);

			GetItem.ItemUsed("筋肉の氷像(アイテム)");


			DoorHalfOpen();
		}
	}

	/// <summary>
	/// Ons the set kinniku.
	/// </summary>
	public void OnSetKinniku()
	{
		if(Session.GetBoolean("筋肉の像(アイテム)", false)
		   && (upkinnikus[0].IsActive || upkinnikus[1].IsActive))
		{
			upbs_kinnikus[2].IsActive = false;
			upbs_kinnikus[3].IsActive = true;
			upbs_kinnikus[5].IsActive = true;

			GetItem.ItemUsed("筋肉の像(アイテム)");

			// Placing the statue counts toward unlocking only after the ice statue was obtained.
			// Before that, the else branch lets the player take it back.
			if(Session.GetBoolean("氷像ゲット", false))
			{
				Session.SetBoolean("筋肉の像を黒い棚にセット", true);
			}

			DoorHalfOpen();
		}
		else if(!Session.GetBoolean("筋肉の像を黒い棚にセット", false)
		   && upbs_kinnikus[3].IsActive)
		{
			// This reverses the placement: the shelf returns to its empty state and the statue
			// goes back to the inventory.
			upbs_kinnikus[2].IsActive = true;
			upbs_kinnikus[3].IsActive = false;
			upbs_kinnikus[5].IsActive = false;

			OnKinnikuBack();
			GetItem.ItemGet("St4_Item_Man_01","筋肉の像(アイテム)", true);
			GetUpScreen.Show("筋肉の像(アイテム)", true);
			Session.SetBoolean("筋肉の像を黒い棚にセット", false);
		}
	}

	/// <summary>
	/// Doors the half open.
	/// </summary>
	private void DoorHalfOpen()
	{
		// Both shelf flags are needed. Each placement calls this method, so whichever comes second
		// triggers the sequence.
		if(Session.GetBoolean("筋肉の氷像を黒い棚にセット", false)
		   && Session.GetBoolean("筋肉の像を黒い棚にセット", false))
		{
			// set door key.
			Session.SetBoolean("解錠", true);

			// Input stays locked across both 0.5 s waits and the door animation. DoorHalfFinish
			// releases it.
			EventLock(ToolBarType.All, true);

			CoroutineCommon.Wait(0.5f, () => {
				// screen close.
				GetUpScreen.AllClose(true);

				// background change.
				GetBgObj.ActiveStage("部屋", "01");

				// DoorHalfFinish is the completion callback, so the unlock waits for the half-open
				// animation.
				GetObjReference.GetEscapeDoor.SetHalfOpen(DoorHalfFinish);
			});
		}
	}

	/// <summary>
	/// Doors the half finish.
	/// </summary>
	private void DoorHalfFinish()
	{
		CoroutineCommon.Wait(0.5f, () => {
			// any click hold.
			EventLock(ToolBarType.All, false);

			GetUpScreen.Show("黒い棚");

			GetBgObj.ActiveStage("部屋", "02");
		});
	}

	#endregion
}
