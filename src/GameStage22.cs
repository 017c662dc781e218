/*
 * Runs a puzzle stage: a keypad code unlocks a box holding a weight, the weight and a dumbbell go
 * onto a muscle figure, and completing it opens a shelf drawer that holds the door key. IInit
 * collects scene object handles into lists whose index order the later handlers depend on.
 * Progress lives in Session flags ("箱解錠", "重りゲット", item flags) and in which list entries are
 * active, so the box and muscle views are rebuilt from that state rather than stored separately.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using UnityEngine.UI;
using EscapeSystem;
using TenkeyBase;

//テンキーゲットをして箱の中身から筋肉を作る
public class GameStage22 : BaseGameManager
{
	List<UpObjEvent> updoorkeys = new List<UpObjEvent>();

	/// <summary>
	/// Indexed by box state: 0 keypad (locked), 1 weight still inside, 2 emptied.
	/// </summary>
	List<IObjEvent> boxs = new List<IObjEvent>();

	/// <summary>
	/// Nine views in three groups of three (background "02", shelf close-up, muscle close-up), each
	/// group ordered normal, unfinished, complete; state n is shown by activating n, n+3 and n+6.
	/// </summary>
	List<IObjEvent> kinnikus = new List<IObjEvent>();
	IObjEvent itemdanbel;
	/// <summary>
	/// 0 is the dumbbell without the weight and 1 with it attached; which one is active records
	/// whether the two have been combined.
	/// </summary>
	List<IObjEvent> danbels = new List<IObjEvent>();
	IObjEvent kinnikuup;

	IObjEvent whiteshelf_open;

	Tenkey2DtoToggle tenkey;
	/// <summary>
	/// Exact digit sequence the keypad must match, compared element by element through ListEqual.
	/// </summary>
	List<int> answers = new List<int>() {2,0,1,0};

	protected override IEnumerator IInit()
	{
		yield return StartCoroutine(base.IInit());

		GetCommonMethod.SetEvent( "白い棚の引き出し(俯瞰)", OnOverDrawer );
		updoorkeys.Add( GetUpScreen.GetUpObjEvent( "白い棚の引き出し(俯瞰)", "ドアの鍵" ));
		boxs.Add( GetUpScreen.GetUpObjEvent( "箱", "テンキー" ));
		boxs.Add( GetUpScreen.GetUpObjEvent( "箱", "ダンベル有り" ));
		boxs.Add( GetUpScreen.GetUpObjEvent( "箱", "ダンベル無し" ));

		kinnikus.Add( GetBgObj.GetBgObjEvent( "02", "筋肉(通常)" ));
		kinnikus.Add( GetBgObj.GetBgObjEvent( "02", "筋肉(ダンベル有り(未))" ));
		kinnikus.Add( GetBgObj.GetBgObjEvent( "02", "筋肉(ダンベル有り(完))" ));

		kinnikus.Add( GetUpScreen.GetUpObjEvent( "白い棚", "筋肉(通常)" ));
		kinnikus.Add( GetUpScreen.GetUpObjEvent( "白い棚", "筋肉(ダンベル有り(未))" ));
		kinnikus.Add( GetUpScreen.GetUpObjEvent( "白い棚", "筋肉(ダンベル有り(完))" ));
		
		kinnikus.Add( GetUpScreen.GetUpObjEvent( "筋肉", "ダンベル置き場" ));
		kinnikus.Add( GetUpScreen.GetUpObjEvent( "筋肉", "ダンベル(未完成)" ));
		kinnikus.Add( GetUpScreen.GetUpObjEvent( "筋肉", "ダンベル(完成)" ));

		danbels.Add( GetUpScreen.GetUpObjEvent( "ダンベル(アイテム)", "追加" ));
		danbels.Add( GetUpScreen.GetUpObjEvent( "ダンベル(アイテム)", "重し" ));
		itemdanbel = GetUpScreen.GetUpObjEvent( "TV", "ダンベル(アイテム)" );
		whiteshelf_open = GetUpScreen.GetUpObjEvent( "白い棚", "引き出し開く" );

		kinnikuup = GetUpScreen.GetUpObjEvent( "白い棚", "筋肉アップ" );

		tenkey = GetUpScreen.GetUpObjComponent<Tenkey2DtoToggle>( "テンキー", string.Empty );
		tenkey.Init( TenKeyPushReceiver );
		tenkey.IsPushedCheck = true;
	}

	//全部初期化した後に実行する処理
	protected override IEnumerator IFadeEnd()
	{
		yield return StartCoroutine( base.IFadeEnd() );
	}

	//エスケープドアを開ける処理
	protected override void EscapeDoorOpen(bool isfirst = true)
	{
		// Without the key flag the door stays shut and no sound plays.
		if( !Session.GetBoolean( "ドアの鍵", false ) ) return;

		AudioController.Play( "Key_Use" );
		GetItem.ItemUsed( "ドアの鍵" );
		base.EscapeDoorOpen();
	}

	protected override void UpShowEvent(string upobjtag)
	{
		if( upobjtag == "ベッド" )
		{
			boxs.ForEach( box => box.IsActive = false );
			// Picks one box view from the flags: locked gives 0, unlocked but weight not taken
			// gives 1, otherwise 2.
			boxs[ !Session.GetBoolean( "箱解錠", false ) ? 0 : !Session.GetBoolean( "重りゲット", false ) ? 1 : 2 ].IsActive = true;
		}

		base.UpShowEvent(upobjtag);
	}

	public void OnGetDoorKey()
	{
		updoorkeys.ForEach( updoorkey => updoorkey.IsActive = false );
		GetItem.ItemGet( "St1_Item_Key", "ドアの鍵", true );
		GetUpScreen.Show( "ドアの鍵", true );
	}

	public void OnUpBox()
	{
		GetUpScreen.Show( "箱" );
	}

	public void OnBox()
	{
		if( !Session.GetBoolean( "箱解錠", false ) )
		{
			GetUpScreen.Show( "テンキー", true );
		}
		else if( !Session.GetBoolean( "重りゲット", false ) )
		{
			// The flag is set first so the weight can only be granted once; later taps fall
			// through both branches.
			Session.SetBoolean( "重りゲット", true );
			boxs[1].IsActive = false;
			boxs[2].IsActive = true;
			GetItem.ItemGet( "St22_Item_Danbel_weight", "重し(アイテム)", true );
			GetUpScreen.Show( "重し(アイテム)", true );
		}
	}

	void TenKeyPushReceiver( List<int> pushedkey )
	{
		// A wrong code is ignored silently, leaving the keypad open for another try.
		if( !pushedkey.ListEqual( answers ) )
		{
			return;
		}

		Session.SetBoolean( "箱解錠", true );
		// The toolbar stays locked for the 0.5 s lamp delay plus 0.25 s after the close, so no
		// input lands mid-transition.
		EventLock( UI.ToolBarType.All, true );
		tenkey.SetLampActive( TenkeySystemInfo.Success, true );
		CoroutineCommon.Wait( 0.5f, () =>
		{
			GetUpScreen.Close();
			boxs[0].IsActive = false;
			boxs[1].IsActive = true;
			CoroutineCommon.Wait( 0.25f, () => EventLock( UI.ToolBarType.All, false ));
		});
	}

	public void OnGetDanbel()
	{
		if( itemdanbel.IsActive )
		{
			itemdanbel.IsActive = false;
		}
		GetItem.ItemGet( "St22_Item_Dumbell_01", "ダンベル(アイテム)", true );
		GetUpScreen.Show( "ダンベル(アイテム)", true );
	}

	public void OnDanbel()
	{
		// && binds tighter than ||, so this returns when neither item flag is set, or when the
		// weight has never been taken from the box.
		if( !Session.GetBoolean( "ダンベル(アイテム)", false ) && !Session.GetBoolean( "重し(アイテム)", false ) || !Session.GetBoolean( "重りゲット", false ) ) return;

		GetItem.ItemUsed( "ダンベル(アイテム)", "重し(アイテム)" );
		danbels[0].IsActive = false;
		danbels[1].IsActive = true;
		GetItem.ItemGet( "St22_Item_Dumbell_02", "ダンベル(アイテム)", true );
		GetUpScreen.Show( "ダンベル(アイテム)", true );
		GetUpScreen.RemoveUpObj( "重し(アイテム)" );
	}

	public void OnUpKinniku()
	{
		GetUpScreen.Show( "筋肉" );
	}

	public void OnSetKinniku()
	{
		// Once complete, further taps do nothing.
		if( kinnikus[2].IsActive )
		{
			return;
		}
		else if( kinnikus[0].IsActive )
		{
			if( Session.GetBoolean( "ダンベル(アイテム)", false ) )
			{
				GetItem.ItemUsed( "ダンベル(アイテム)" );
				if( danbels[0].IsActive )
				{
					AudioController.Play( "Grate" );
					kinnikus.ForEach( kinniku => kinniku.IsActive = false );
					kinnikus[1].IsActive = true;
					kinnikus[4].IsActive = true;
					kinnikus[7].IsActive = true;
				}
				else if( danbels[1].IsActive )
				{
					// Placing an already weighted dumbbell skips the unfinished state and
					// completes at once.
					SetKinnikuDanbel();
				}
			}
		}
		else if( kinnikus[1].IsActive )
		{
			if( Session.GetBoolean( "重し(アイテム)", false ) )
			{
				// With the weight held but the dumbbell already weighted, nothing happens here.
				if( danbels[0].IsActive )
				{
					GetItem.ItemUsed( "重し(アイテム)" );
					SetKinnikuDanbel();
				}
			}
			else
			{
				// Without the weight, tapping returns the dumbbell to the inventory and resets the
				// views to state 0.
				OnGetDanbel();
				kinnikus.ForEach( kinniku => kinniku.IsActive = false );
				kinnikus[0].IsActive = true;
				kinnikus[3].IsActive = true;
				kinnikus[6].IsActive = true;
			}
		}
	}

	void OnOverDrawer()
	{
		// The drawer only responds once the muscle is complete.
		if( kinnikus[2].IsActive )
		{
			GetObjReference.GetWhiteShelf.OnOverDrawer();
		}
	}

	void SetKinnikuDanbel()
	{
		// Collision is turned off before the sequence so the target cannot be tapped again while
		// it runs.
		kinnikuup.IsColl = false;
		StartCoroutine( ISetKinnikuDanbel() );
	}

	IEnumerator ISetKinnikuDanbel()
	{
		kinnikus.ForEach( kinniku => kinniku.IsActive = false );
		kinnikus[2].IsActive = true;
		kinnikus[5].IsActive = true;
		kinnikus[8].IsActive = true;

		AudioController.Play( "Grate" );
		// Input stays locked for the full 1.25 s: close after 0.5 s, drawer opens 0.25 s later,
		// release after a further 0.5 s.
		EventLock( UI.ToolBarType.All, true );
		yield return new WaitForSeconds( 0.5f );
		GetUpScreen.Close();
		yield return new WaitForSeconds( 0.25f );
		AudioController.Play( "Btn" );
		whiteshelf_open.IsActive = true;
		yield return new WaitForSeconds( 0.5f );
		EventLock( UI.ToolBarType.All, false );
	}
}
