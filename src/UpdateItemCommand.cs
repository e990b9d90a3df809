/*
 * Refreshes an item button's count display when run, returning false if it holds no button.
 */
using UnityEngine;

public class UpdateItemCommand : Command
{
    private UseItemButton m_Button = null;

    public UpdateItemCommand(UseItemButton _button)
    {
        m_Button = _button;
    }

    public override bool Execute()
    {
        if (m_Button == null)
            return false;

        m_Button.SetCount();
        return true;
    }
}
