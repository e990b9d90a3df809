/*
 * Starts the title scene and checks the start button, the loaded language and the nickname popup
 * wiring.
 */
using UnityEngine;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

public class TitleTests
{
	[Fact]
	public void TitleShowsStartButtonWithLanguageLoaded()
	{
		GameHost.Start();

		Assert.Contains("(button) StartBtn", GameHost.Screen());
		Assert.Equal("China", Localization.language);
		// If no table were loaded, Get would return the key unchanged.
		Assert.NotEqual("InputNickName", Localization.Get("InputNickName"));
		Assert.Same(PopupNickname.Instace, GameHost.Find("TitlePanel").GetComponent<TitlePanel>().nicknamePopup);
	}
}
