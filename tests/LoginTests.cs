/*
 * Drives the login flow by sending scripted clicks, typing and waits to a server fixture that
 * Game.Start selects by name. It then checks the loaded level, the PlayerInfoManager, DataManager
 * and RankManager singletons, and the message popup text. Each test starts its own fixture, so no
 * state carries from one to the next. Message reads the popup's description label; it only makes
 * sense after a step that opened MessagePopUpPanel.
 */
using UnityEngine;
using Xunit;

public class LoginTests
{
	static string Message()
	{
		return Game.Get<UILabel>("MessagePopUpPanel/Description").text;
	}

	[Fact]
	public void ReturningPlayerLogsInStraightToTheLobby()
	{
		Game.Start("returning-player");
		// The one-second wait covers the login round trip before any manager state is read.
		Game.Do("click StartBtn", "wait 1");

		PlayerInfoManager user = PlayerInfoManager.Instance;
		Assert.Equal("UI", Application.loadedLevelName);
		Assert.Equal("Rookie", user.NickName);
		Assert.True(user.IsBuyChar(PlayerCharacterType.Lukas) && user.IsBuyWeapon(401));
		Assert.NotNull(DataManager.Instance.GetPlayerWeponInfo(401));
		Assert.Contains(RankManager.Instance.AllRankList, u => u.NickName == "Ace");
	}

	[Fact]
	public void NicknameRejectsEmptyPlaceholderAndTakenNames()
	{
		Game.Start("login-new-nickname");
		Game.Do("click StartBtn", "wait 1", "click CreateBtn");
		Assert.Equal(Localization.Get("NickNameisNULL"), Message());

		// Typing the localized placeholder text counts as no nickname: the next assertion expects
		// the same NickNameisNULL message as an empty input.
		Game.Do("click MessagePopUpPanel/OkBtn", "type Input " + Localization.Get("InputNickName"), "click CreateBtn");
		Assert.Equal(Localization.Get("NickNameisNULL"), Message());

		// The wait lets the server answer, because a taken name is only found on the server and
		// comes back as SameNickName.
		Game.Do("click MessagePopUpPanel/OkBtn", "type Input Ace", "click CreateBtn", "wait 1");
		Assert.Equal(Localization.Get("SameNickName"), Message());

		Game.Do("click MessagePopUpPanel/OkBtn", "click PopupNickname/CloseBtn");
		Assert.Contains("(button) StartBtn", Game.Screen);

		// Logged in again: the server knows the device but it still has no nickname.
		Game.Do("click StartBtn", "wait 1", "type Input Newbie", "click CreateBtn", "wait 1");
		// The earlier failed attempts left no nickname, so a free name now leads on to character
		// selection.
		Assert.Contains("[SelectCharacter]", Game.Screen);
	}

	[Fact]
	public void FirstCharacterIsOwnedWithItsBaseWeaponInTheLobby()
	{
		Game.Start("login-new-character");
		Game.Do("click StartBtn", "wait 1", "type Input Rookie2", "click CreateBtn", "wait 1");
		Assert.Equal("Selected", Game.Get<UILabel>("Lukas/SelectBtn/Label").text);

		Game.Do("click Alexander/SelectBtn");
		// Only one character is marked Selected at a time: choosing Alexander clears Lukas.
		Assert.Equal("Select", Game.Get<UILabel>("Lukas/SelectBtn/Label").text);
		Assert.Equal("Selected", Game.Get<UILabel>("Alexander/SelectBtn/Label").text);

		Game.Do("click SelectCharacter/OkBtn", "wait 1");
		PlayerInfoManager user = PlayerInfoManager.Instance;
		Assert.Equal("UI", Application.loadedLevelName);
		Assert.Equal(1, user.CharacterCount);
		Assert.True(user.IsBuyChar(PlayerCharacterType.Alexander));
		// The new character comes with exactly the weapon DataManager.PlayerFirstWeapon names for
		// it.
		Assert.True(user.IsBuyWeapon(DataManager.Instance.PlayerFirstWeapon(PlayerCharacterType.Alexander)));
	}

	[Fact]
	public void UnreachableServerShowsConnectionFail()
	{
		// Stopping the server returned by Start before the click makes the login request fail.
		Game.Start("login-offline").Stop();
		Game.Do("click StartBtn", "wait 1");
		Assert.Equal(Localization.Get("ServerConnectionFail"), Message());
	}
}
