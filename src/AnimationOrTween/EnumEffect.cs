using UnityEngine;


namespace AnimationOrTween {
	/// <summary>
	/// Disable condition.
	/// </summary>
	public enum DisableCondition {

		// 반대 실행 이후 활성화 되어 있지 않으면 비활성화 한다. 
		DisableAfterReverse = -1,

		// 활성화 상태를 유지 시킨다. 
		DoNotDisable = 0,

		// 활성화 실행 이후 활성화 되어 있지 않으면 비활성화 한다. 
		DisableAfterForward = 1,

    }



	/// <summary>
	/// Direction.
	/// </summary>
	public enum Direction {

		// 반대로 실행
		Reverse = -1,

		// 토글 반대 실행인지 활성화 실행인지 구분해서 실행한다. 
		Toggle = 0,

		// 활성화 실행
		Forward = 1,
	}



    /// <summary>
	/// Enable condition.
	/// </summary>
	public enum EnableCondition {

		// 아무것도 실행하지 않는다.
		DoNothing = 0,

		// 활성화 시키고 실행한다.
		EnableThenPlay = 1,

		// 비활성화 상태에서도 실행한다.
		IgnoreDisabledState = 2,
	}



    /// <summary>
    /// 트리거 상태
    /// </summary>
	public enum Trigger {

		// OnClick
		OnClick,

		// OnHover
		OnHover,

		// OnPress
		OnPress,

		// OnHoverTrue
		OnHoverTrue,

		// OnHoverFalse
		OnHoverFalse,

		// OnPressTrue
		OnPressTrue,

		// OnPressFalse
		OnPressFalse,

		// OnActivate
		OnActivate,

		// OnActivateTrue
		OnActivateTrue,

		// OnActivateFalse
		OnActivateFalse,

		// OnDoubleClick
		OnDoubleClick,

		// OnSelect
		OnSelect,

		// OnSelectTrue
		OnSelectTrue,

		// OnSelectFalse
		OnSelectFalse,
	}
}
