/*
 * Called by SimpleGUI once every GUI element has been initialized (setGuiInitCallback).
 */
public delegate void onGuiInitialized();
