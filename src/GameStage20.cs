/*
 * Runs a puzzle stage in which fruit items are picked up, cut with a knife and turned between
 * views, and a keypad code opens the escape door. IInit looks up each scene object once and keeps
 * it in a field. The click handlers below switch those objects on and off. Each knife cut sets one
 * bit in usedknif, and the knife is marked used only after all four cuts. A correct keypad entry
 * sets the 解錠 session flag, which EscapeDoorOpen checks before letting the base class open the
 * door.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using UnityEngine.UI;
using EscapeSystem;
using TenkeyBase;

public class GameStage20 : BaseGameManager
{
	List<UpObjEvent> updoorkeys = new List<UpObjEvent>();

	IObjEvent itemapple;
	List<IObjEvent> itemkiwis = new List<IObjEvent>();
	List<IObjEvent> itemlemons = new List<IObjEvent>();
	IObjEvent itemknif;

	List<IObjEvent> upapples = new List<IObjEvent>();
	List<IObjEvent> upkiwis = new List<IObjEvent>();
	List<IObjEvent> uplemons = new List<IObjEvent>();

	int usedknif;

	BgObjEvent bgtenkey;
	Tenkey2DBase tenkey;
	List<int> answers1 = new List<int>() {4,3,7,5};
	List<int> answers2 = new List<int>() {4,3,5,7};

	/// <summary>
	/// Base initialization finishes first, and then the lookups below fetch each object by screen
	/// name and object name; the order in which objects are added fixes the indices the handlers
	/// use.
	/// </summary>
	protected override IEnumerator IInit()
	{
		yield return StartCoroutine(base.IInit());

		itemapple = GetUpScreen.GetUpObjEvent( "黒い棚", "中央" );
        itemkiwis.Add( GetUpScreen.GetUpObjEvent( "冷蔵庫", "キウイ(アイテム)" ));
        itemkiwis.Add( GetUpScreen.GetUpObjEvent( "冷蔵庫", "キウイ(アイテム)1" ));
		itemlemons.Add( GetBgObj.GetBgObjEvent( "04", "レモン(アイテム)" ));
		itemlemons.Add( GetUpScreen.GetUpObjEvent( "カウンター", "レモン(アイテム)" ));
		itemlemons.Add( GetUpScreen.GetUpObjEvent( "カウンターの椅子", "レモン(アイテム)" ));
		itemlemons.Add( GetUpScreen.GetUpObjEvent( "カウンターのシンク", "レモン(アイテム)" ));
		itemlemons.Add( GetUpScreen.GetUpObjEvent( "カウンターのシンク(俯瞰)", "レモン(アイテム)" ));
		itemknif = GetUpScreen.GetUpObjEvent( "カウンターのシンク(俯瞰)", "ナイフ(アイテム)" );

		// Index 0 is the whole fruit and indices 1 and 2 are the two views of the cut halves;
		// OnApple, OnKiwi and OnLemon depend on this order.
		upapples.Add( GetUpScreen.GetUpObjEvent( "リンゴ(アイテム)", "通常" ));
		upapples.Add( GetUpScreen.GetUpObjEvent( "リンゴ(アイテム)", "半分(斜め)" ));
		upapples.Add( GetUpScreen.GetUpObjEvent( "リンゴ(アイテム)", "半分(正面)" ));

		upkiwis.Add( GetUpScreen.GetUpObjEvent( "キウイ(アイテム)", "通常" ));
		upkiwis.Add( GetUpScreen.GetUpObjEvent( "キウイ(アイテム)", "半分(斜め)" ));
		upkiwis.Add( GetUpScreen.GetUpObjEvent( "キウイ(アイテム)", "半分(正面)" ));
		// Index 3 exists only for the kiwi and holds its state after the second cut.
		upkiwis.Add( GetUpScreen.GetUpObjEvent( "キウイ(アイテム)", "半分(2個)" ));

		uplemons.Add( GetUpScreen.GetUpObjEvent( "レモン(アイテム)", "通常" ));
		uplemons.Add( GetUpScreen.GetUpObjEvent( "レモン(アイテム)", "半分(斜め)" ));
		uplemons.Add( GetUpScreen.GetUpObjEvent( "レモン(アイテム)", "半分(正面)" ));

		bgtenkey = GetBgObj.GetBgObjEvent( "01", "テンキー" );
		tenkey = GetUpScreen.GetUpObjComponent<Tenkey2DBase>( "テンキー", string.Empty );
		// Registers TenKeyPushReceiver so the keypad hands each entered sequence to this class.
		tenkey.Init( TenKeyPushReceiver );
	}

	//全部初期化した後に実行する処理
	protected override IEnumerator IFadeEnd()
	{
		yield return StartCoroutine( base.IFadeEnd() );
	}

	//エスケープドアを開ける処理
	protected override void EscapeDoorOpen(bool isfirst = true)
	{
		// Until TenKeyPushReceiver has set the flag, the door stays shut and the base logic is
		// skipped.
		if( !Session.GetBoolean( "解錠", false ) ) return;

		base.EscapeDoorOpen();
	}

	public void OnGetDoorKey()
	{
		updoorkeys.ForEach( updoorkey => updoorkey.IsActive = false );
		GetItem.ItemGet( "St1_Item_Key", "ドアの鍵", true );
		GetUpScreen.Show( "ドアの鍵", true );
	}

	public void OnGetApple()
	{
		itemapple.IsActive = false;
		GetItem.ItemGet( "St20_Item_Apple_A", "リンゴ(アイテム)", true );
		GetUpScreen.Show( "リンゴ(アイテム)", true );
	}

	public void OnGetKiwi()
	{
		// Both kiwi pickup spots are hidden, so taking the kiwi from either one removes both.
		itemkiwis.ForEach( itemkiwi => itemkiwi.IsActive = false );
		GetItem.ItemGet( "St20_Item_Kiwi_A", "キウイ(アイテム)", true );
		GetUpScreen.Show( "キウイ(アイテム)", true );
	}

	public void OnGetLemon()
	{
		// All five lemon spots are hidden together, including the one on background 04.
		itemlemons.ForEach( itemlemon => itemlemon.IsActive = false );
		GetItem.ItemGet( "St20_Item_Lemon_A", "レモン(アイテム)", true );
		GetUpScreen.Show( "レモン(アイテム)", true );
	}

	public void OnGetKnif()
	{
		itemknif.IsActive = false;
		GetItem.ItemGet( "St20_Item_Knif", "ナイフ(アイテム)", true );
		GetUpScreen.Show( "ナイフ(アイテム)", true );
	}

	public void OnApple()
	{
		// With the knife flag set, a click on the whole apple cuts it; once it is cut, clicks flip
		// between the two half views.
		if( Session.GetBoolean( "ナイフ(アイテム)", false ) && upapples[0].IsActive )
		{
			AudioController.Play( "Fruits" );
			UsedKnif( 1 );
			upapples[0].IsActive = false;
			upapples[1].IsActive = true;
			GetItem.ItemTexChange( "St20_Item_Apple_B_01", "リンゴ(アイテム)" );
		}
		else if( upapples[1].IsActive || upapples[2].IsActive )
		{
			// These two assignments keep exactly one half view shown: if view 1 was active it
			// turns off and view 2 turns on with texture B_02, and the next click restores view 1
			// with B_01.
			upapples[1].IsActive = !upapples[1].IsActive;
			upapples[2].IsActive = !upapples[1].IsActive;
			string tex = !upapples[2].IsActive ? "St20_Item_Apple_B_01" : "St20_Item_Apple_B_02";
			GetItem.ItemTexChange( tex, "リンゴ(アイテム)" );
		}
	}

	public void OnKiwi()
	{
		if( Session.GetBoolean( "ナイフ(アイテム)", false ) && upkiwis[0].IsActive )
		{
			AudioController.Play( "Fruits" );
			UsedKnif( 2 );
			upkiwis[0].IsActive = false;
			upkiwis[1].IsActive = true;
			GetItem.ItemTexChange( "St20_Item_Kiwi_B_01", "キウイ(アイテム)" );
		}
		else if( upkiwis[1].IsActive || upkiwis[2].IsActive )
		{
			// While the knife flag is set, clicking a halved kiwi cuts it again into state 3
			// instead of turning it, and in state 3 no branch here matches, so further clicks do
			// nothing.
			if( Session.GetBoolean( "ナイフ(アイテム)", false ) )
			{
				AudioController.Play( "Fruits" );
				UsedKnif( 4 );
				upkiwis[1].IsActive = false;
				upkiwis[2].IsActive = false;
				upkiwis[3].IsActive = true;
				GetItem.ItemTexChange( "St20_Item_Kiwi_C_01", "キウイ(アイテム)" );
			}
			else
			{
				upkiwis[1].IsActive = !upkiwis[1].IsActive;
				upkiwis[2].IsActive = !upkiwis[1].IsActive;
				string tex = !upkiwis[2].IsActive ? "St20_Item_Kiwi_B_01" : "St20_Item_Kiwi_B_02";
				GetItem.ItemTexChange( tex, "キウイ(アイテム)" );
			}
		}
	}

	public void OnUpKiwiTop()
	{
		GetUpScreen.Show( "キウイ上(アイテム)" );
	}

	public void OnUpKiwiBottom()
	{
		GetUpScreen.Show( "キウイ下(アイテム)" );
	}

	public void OnLemon()
	{
		if( Session.GetBoolean( "ナイフ(アイテム)", false ) && uplemons[0].IsActive )
		{
			AudioController.Play( "Fruits" );
			UsedKnif( 8 );
			uplemons[0].IsActive = false;
			uplemons[1].IsActive = true;
			GetItem.ItemTexChange( "St20_Item_Lemon_B_01", "レモン(アイテム)" );
		}
		else if( uplemons[1].IsActive || uplemons[2].IsActive )
		{
			uplemons[1].IsActive = !uplemons[1].IsActive;
			uplemons[2].IsActive = !uplemons[1].IsActive;
			string tex = !uplemons[2].IsActive ? "St20_Item_Lemon_B_01" : "St20_Item_Lemon_B_02";
			GetItem.ItemTexChange( tex, "レモン(アイテム)" );
		}
	}

	//全ての果物を切ったかどうかを調べて使用済みにするか
	void UsedKnif( int value )
	{
		// The bits are 1 for the apple, 2 and 4 for the two kiwi cuts and 8 for the lemon, and OR
		// makes a repeated bit harmless. Cutting the apple and then the lemon gives 9 and keeps
		// the knife; only 15, reached after all four cuts, marks it used.
		usedknif |= value;
		if( usedknif == 15 )
			GetItem.ItemUsed( "ナイフ(アイテム)" );
		else
			GetItem.ItemUsedToFrame( "ナイフ(アイテム)" );
	}

	public void OnTenkey()
	{
		GetUpScreen.Show( "テンキー" );
	}

	void TenKeyPushReceiver( List<int> pushedkey )
	{
		// The entry is accepted if it equals either answer list; the two lists differ only in the
		// order of their last two digits.
		if( !pushedkey.ListEqual( answers1 ) && !pushedkey.ListEqual( answers2 ) )
		{
			tenkey.TenkeyErr();
			return;
		}

		Session.SetBoolean( "解錠", true );
		// Turns off IsColl on the background keypad object once the code has been accepted.
		bgtenkey.IsColl = false;
		tenkey.SetLampActive( TenkeySystemInfo.Success, true );
	}
}
