/*
 * Command that refreshes an ItemReadyActive panel and the lobby sub-item slots, then unregisters
 * the UpdateBuy key. With no panel it does nothing and returns false.
 */
using System.Collections.Generic;

public class ItemReadyActiveUpdateCommand : Command
{
	#region Data
	public ItemReadyActiveUpdateCommand(ItemReadyActive panel) 
	{
		m_panel = panel;
	}
	#endregion
	#region Variables (UI in Inspector)
	ItemReadyActive m_panel;
	#endregion
	public override bool Execute()
	{
		if(m_panel == null)
			return false;
		
		m_panel.UpdateInfo();
        SingletonObject<LobbyManager>.Instance.popupSubItems.UpdateItemSlot();
		Singleton<StringCommandManager>.Instance.Remove(CommandKey.UpdateBuy);
		return true;
	}
}
