/// <summary>
/// Panel keys. UIManager drops everything up to and including the first underscore to get the panel
/// name it looks up, so CommonUIKey_LoadingPanel finds LoadingPanel. The prefix only groups the
/// keys and plays no part in the lookup.
/// </summary>
public enum UIKey {

    CommonUIKey_DialogPopUpPanel,
    CommonUIKey_LoadingPanel,
    CommonUIKey_MessagePopUpPanel,
    CommonUIKey_ConfirmationPopupPanel,
    CommonUIKey_BuyPopUpPanel,
    CommonUIKey_BuyPopUpByOneTypePanel,
    CommonUIKey_Charge,

    LobbyUIKey_BuyPopUpPanelNotCount,
    LobbyUIKey_DailyReward,
    LobbyUIKey_RewardPopup,
    LobbyUIKey_SelectCharacter,
    LobbyUIKey_UserInfoPopUpPanel,
    LobbyUIKey_RankingPopupPanel,
    LobbyUIKey_SlotPopUpPanel,

    InGameUIKey_InGamePanel,
    InGameUIKey_PausePanel,
    InGameUIKey_ContinuePanel,
    InGameUIKey_StageStartPanel,
    InGameUIKey_WarningPanel,
    InGameUIKey_BossNotiPanel,
    InGameUIKey_BonusPanel,
    InGameUIKey_ResultPanel,
    InGameUIKey_LevelupPanel,
}
