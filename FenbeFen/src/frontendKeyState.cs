/*
 * Holds three public key flags (pressed now, pressed before, repeating), which the constructor
 * sets and callers may overwrite.
 */
namespace FenbeFen
{
    public class frontendKeyState
    {
        public bool isPressed;
        public bool wasPressed;
        public bool isRepeating;

        public frontendKeyState(bool currentPress, bool lastPress, bool repeating)
        {
            this.isPressed = currentPress;
            this.wasPressed = lastPress;
            this.isRepeating = repeating;
        }
    }
}
