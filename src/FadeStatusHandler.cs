/*
 * Called by GuiFader with the fade status (GuiFader.STATUS_FADE0, STATUS_FADE1, STATUS_FADE_DONE).
 */
public delegate void FadeStatusHandler(int status);
