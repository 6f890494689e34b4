// Stand-in for the UniPasteBoard clipboard plug-in: the clipboard is a string kept in memory.
public static class UniPasteBoard
{
	static string clipboard = string.Empty;

	public static string GetClipBoardString()
	{
		return clipboard;
	}

	public static void SetClipBoardString(string text)
	{
		clipboard = text;
	}
}
