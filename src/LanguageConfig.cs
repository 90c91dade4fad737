/*
 * Lists the supported language names and holds the current one, which every def's getText uses as
 * its dictionary key. English is the default and is the language the one-argument setText writes.
 */
using UnityEngine;

public class LanguageConfig
{
    public static string ENGLISH = "English";

	public static string[] Languages = new string[] {
		ENGLISH,
		"German",
		"French",
		"Korean",
		"Chinese"
    };

	public static string currentLanguage = ENGLISH;
}
