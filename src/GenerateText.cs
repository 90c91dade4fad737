/*
 * Produces the text EvtShowTextGenerated shows, at the time the event runs.
 */
public delegate string GenerateText();
