/*
 * Shared contract for tappable background and close-up objects: a type value from Type, activity
 * and collider switches, a search tag, and four button callbacks.
 */
namespace EscapeSystem {
	//BgObjEventとUpObjEventの共通部分
	public interface IObjEvent {

		//typeの値
		public static class Type {
			public const int BG = 0;	//背景(2D) 背景の3Dは1
			public const int UP = 2;	//アップ画面
		}

		//背景かそうじゃないか
		int type { get; set; }

		bool IsActive { get; set; }

		bool IsColl { get; set; }

		//グループ検索用のタグ
		string SearchTag { get; }

		void SetActive(bool isactive);

		void ButtonDown();

		void ButtonUp();

		void ButtonMove();

		void ButtonMoved();
	}
}
