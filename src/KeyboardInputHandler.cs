/*
 * Called by InputHandler with the text typed on the touch-screen keyboard once it is done (showTouchKeyboard).
 */
public delegate void KeyboardInputHandler(string keyInput);
