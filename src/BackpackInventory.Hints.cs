using GTA;
using GTA.Native;

namespace BackpackInventory
{
    /// <summary>
    /// The game's control names for the numbers the script casts, so that a name put between
    /// tildes shows as that button's icon.
    /// </summary>
    public enum Inputs
    {
        INPUT_CELLPHONE_UP = 172,
        INPUT_CELLPHONE_DOWN = 173,
        INPUT_CELLPHONE_SELECT = 176,
    }

    public partial class BackpackInventory : Script
    {
        /// <summary>
        /// Shows the text in the game's help box for this frame, unless weaponPistol is set.
        /// </summary>
        void Hints(string text)
        {
            if (weaponPistol)
            {
                return;
            }
            Function.Call(Hash._SET_TEXT_COMPONENT_FORMAT, "STRING");
            Function.Call(Hash._ADD_TEXT_COMPONENT_STRING, text);
            Function.Call(Hash._DISPLAY_HELP_TEXT_FROM_STRING_LABEL, 0, false, false, -1);
        }
    }
}
